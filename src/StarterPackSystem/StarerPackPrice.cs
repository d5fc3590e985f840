/*
 * Lists three starter pack price tiers, declared as StarerPackPrice.
 */
namespace StarterPackSystem
{
    public enum StarerPackPrice
    {
        StarterPack1,
        StarterPack2,
        StarterPack3
    }
}

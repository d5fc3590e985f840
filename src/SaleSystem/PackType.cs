/*
 * Tags a sale pack as either a resource pack or a combo pack.
 */
namespace SaleSystem
{
    public enum PackType
    {
        Resource,
        Combo
    }
}

namespace Gameplay
{
    public enum ValueType
    {
        Definition, Rate
    }
}

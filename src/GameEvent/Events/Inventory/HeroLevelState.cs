namespace GameEvent.Events.Inventory
{
    public enum HeroLevelState
    {
        Normal,
        MaxLevel,
    }
}

namespace Gameplay
{
    public enum GameMode
    {
        Campaign, WorldBoss, DailyBoss, DarkTower, Arena, Event, ARAM_Campaign
    }
}

namespace Gameplay
{
    public enum ECharacterType
    {
        Hero, Creep, Crystal, DailyBoss, WorldBoss, EventBoss, Turret, Nexus, Army, Enemy
    }
}

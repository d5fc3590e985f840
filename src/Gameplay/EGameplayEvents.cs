namespace Gameplay
{
    public enum EGameplayEvents
    {
        Start, AllyWin, AllyLose
    }
}

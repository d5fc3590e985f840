namespace Gameplay
{
    public delegate void HandleOnStatsChanged(ECharacterStat stat);
}

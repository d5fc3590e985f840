namespace Gameplay
{
    public enum ELayerIndex
    {
        AllyAffect = 9,
        EnemyAffect = 11,
        WorldFrontier = 15
    }
}

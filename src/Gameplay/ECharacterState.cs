namespace Gameplay
{
    public enum ECharacterState
    {
        DodgedDamage, DamagedPhysic, DamagedCritPhysic, DamagedTrue
    }
}

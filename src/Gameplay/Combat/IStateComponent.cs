namespace Gameplay.Combat
{
    public interface IStateComponent : ICharacterComponent
    {
        void OnCharacterDead();
    }
}

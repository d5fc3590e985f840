namespace Gameplay.Combat
{
    public interface IAnimationComponent : ICharacterComponent
    {
    }
}

namespace Gameplay.Combat
{
    public interface ICharacterComponent
    {
        void OnInitComponent(ICharacter character);
        void OnAwakeComponent();
        void OnEnableComponent();
        void OnStartComponent();
        void OnUpdateComponent(float deltaTime);
        void OnDisableComponent();
        void OnCharacterSpawned();
    }
}

namespace Gameplay.GameCamera
{
    public interface ICameraState
    {
        void UpdateState(float deltaTime);
        void ToIdleState();
        void ToFollowState();
        void ToDragState();
    }
}

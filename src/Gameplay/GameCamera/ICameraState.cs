namespace Gameplay.GameCamera
{
    public interface ICameraState
    {
    }
}

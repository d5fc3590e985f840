namespace Gameplay
{
    public enum AnimationType
    {
        None, Attack, Movement
    }
}

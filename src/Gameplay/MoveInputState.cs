namespace Gameplay
{
    public enum MoveInputState
    {
        None, Left, Right
    }
}

namespace Gameplay
{
    public delegate void HandleOnHealthChanged();
}

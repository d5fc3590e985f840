namespace Gameplay
{
    public interface IHealth
    {
    }
}

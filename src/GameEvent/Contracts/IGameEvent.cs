namespace GameEvent.Contracts
{
    public interface IGameEvent
    {
    }
}

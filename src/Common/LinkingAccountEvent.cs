using GameEvent.Contracts;

public class LinkingAccountEvent : IGameEvent
{
}

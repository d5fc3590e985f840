/*
 * Empty marker type that implements IGameEvent and carries no data.
 */
using GameEvent.Contracts;

namespace MainMenu
{
    public class BackToLastMenuScreenEvent : IGameEvent
    {
    }
}

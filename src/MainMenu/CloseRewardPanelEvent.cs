/*
 * Empty IGameEvent implementation with no data, so only its type matters.
 */
using GameEvent.Contracts;

namespace MainMenu
{
    public class CloseRewardPanelEvent : IGameEvent
    {

    }
}

/*
 * Empty event whose type alone is dispatched as a match's game-over sequence begins.
 */
using GameEvent.Contracts;

namespace Gameplay
{
    public class ClearRectOnGameOverEvent : IGameEvent
    {
    }
}

/*
 * Sent after sign-out so that each manager resets its local data.
 */
using GameEvent.Contracts;

public class ReInitDataEvent : IGameEvent
{
}

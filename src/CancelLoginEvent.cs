/*
 * Sent when a sign-in attempt ends, with or without success, so the waiting UI closes.
 */
using GameEvent.Contracts;

public class CancelLoginEvent : IGameEvent
{
}

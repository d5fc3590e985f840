/*
 * Event with no data, dispatched after a chest reward is claimed.
 */
using GameEvent.Contracts;

public class ChestRewardClaimedEvent : IGameEvent
{
}

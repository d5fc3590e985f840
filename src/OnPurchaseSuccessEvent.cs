/*
 * Sent when a store purchase has been granted; the cloud data manager backs up on it.
 */
using GameEvent.Contracts;

public class OnPurchaseSuccessEvent : IGameEvent
{
}

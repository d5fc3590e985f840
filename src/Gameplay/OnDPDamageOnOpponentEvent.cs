/*
 * Carries no data; its type alone marks a drain or bat hit for DPPassive.
 */
namespace Gameplay {
    using GameEvent.Contracts;
    public class OnDPDamageOnOpponentEvent : IGameEvent{}
}

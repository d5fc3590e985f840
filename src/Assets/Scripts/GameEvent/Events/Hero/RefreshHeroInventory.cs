using GameEvent.Contracts;

namespace Assets.Scripts.GameEvent.Events.Hero
{
    public class RefreshHeroInventory : IGameEvent
    {
    }
}

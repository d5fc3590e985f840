using GameEvent.Contracts;

namespace GameEvent.Events.Common
{
    public class ShowPopupConfirmBuyResource : IGameEvent
    {
        public ResourceShopItem ItemShown;

        public ShowPopupConfirmBuyResource(ResourceShopItem itemShown)
        {
            ItemShown = itemShown;
        }
    }
}

using GameEvent.Contracts;
using Scene_Main_Menu.Special_Shop;

namespace GameEvent.Events.Common
{
    public class OpenHeroShopEvent : IGameEvent
    {
        public SpecialShopTab Tab;

        public OpenHeroShopEvent(SpecialShopTab tab)
        {
            Tab = tab;
        }
    }
}

using GameEvent.Contracts;
using Scene_Main_Menu.Special_Shop;

namespace Assets.Scripts.GameEvent.Events.HeroShop
{
    public class OpenSpecialShopTabEvent : IGameEvent
    {
        public SpecialShopTab Tab;

        public OpenSpecialShopTabEvent(SpecialShopTab tab)
        {
            Tab = tab;
        }
    }
}

using GameEvent.Contracts;
using Scene_Main_Menu.Special_Shop.Data;

namespace GameEvent.Events.HeroShop
{
    public class ShowPanelDetailItemSpecialEvent : IGameEvent
    {
        public SpecialItem Item;

        public ShowPanelDetailItemSpecialEvent(SpecialItem item)
        {
            Item = item;
        }
    }
}

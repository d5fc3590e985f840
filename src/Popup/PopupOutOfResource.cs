using Common.UI.Popup;
using GameEvent.Events;
using GameEvent.Events.Common;
using Scene_Main_Menu.Special_Shop;
using UniRx;

namespace Popup
{
    // Tells the player a resource is short; confirming opens the shop tab that sells it.
    public class PopupOutOfResource : BasePopupUi
    {
        private PlayerResourceType type;

        public void SetType(PlayerResourceType resourceType)
        {
            type = resourceType;
        }

        protected override void OnConfirmClicked()
        {
            base.OnConfirmClicked();
            MessageBroker.Default.Publish(new OpenHeroShopEvent(GetShopTab(type)));
        }

        private static SpecialShopTab GetShopTab(PlayerResourceType resourceType)
        {
            switch (resourceType)
            {
                case PlayerResourceType.Gem: return SpecialShopTab.Gem;
                case PlayerResourceType.Gold: return SpecialShopTab.Gold;
                case PlayerResourceType.Stamina:
                case PlayerResourceType.Power: return SpecialShopTab.Stamina;
                default: return SpecialShopTab.Special;
            }
        }
    }
}

using Common.UI.Popup;
using Common.Utilities;
using GameEvent.Events;
using PlayerData;
using UnityEngine;
using UnityEngine.UI;

namespace Popup
{
    // Confirms buying a resource pack with gems: gems are charged and the pack's value granted.
    public class PopupConfirmBuyResource : BasePopupUi
    {
        [SerializeField] private Image itemImage;
        [SerializeField] private Text textValue;
        [SerializeField] private Text textPrice;

        public ResourceShopItem item;

        public void Refresh()
        {
            if (itemImage != null) itemImage.sprite = item.ItemImg;
            if (textValue != null) textValue.text = item.Value.NumberToString();
            if (textPrice != null) textPrice.text = item.PayValue.NumberToString();
        }

        protected override void OnConfirmClicked()
        {
            var playerManager = Singleton<PlayerManager>.Instance;
            if (playerManager.IsValueVaild(PlayerResourceType.Gem, item.PayValue, true))
            {
                playerManager.ConsumeResourceValue(PlayerResourceType.Gem, -item.PayValue, true);
                if (item.Type == PlayerResourceType.Stamina || item.Type == PlayerResourceType.Power)
                    playerManager.ConsumeResourceValue(item.Type == PlayerResourceType.Stamina ? PlayerResourceType.DemiStamina : PlayerResourceType.DemiPower, -1, true);
                item.OnPurchaseCompleted();
            }
            base.OnConfirmClicked();
        }
    }
}

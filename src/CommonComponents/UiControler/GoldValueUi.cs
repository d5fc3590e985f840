/*
 * Resource label fixed to gold: it shows the gold count with group separators and, on add, opens
 * the hero shop on the Gold tab and logs the click.
 */
using GameEvent.Events;
using Scene_Main_Menu.Special_Shop;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace CommonComponents.UiControler
{
    public class GoldValueUi : BasePlayerResourceUi
    {
        public override void OnBtnAddValueClicked()
        {
            MessageBroker.Default.Publish(new GameEvent.Events.Common.OpenHeroShopEvent(SpecialShopTab.Gold));
            AnalyticsManager.LogButtonClick(ButtonName.ShopGold);
        }

        public override void RefreshUi()
        {
            TextValue.text = string.Format("{0:N0}", _playerManager.GetValue(PlayerResourceType.Gold));
        }
    }
}

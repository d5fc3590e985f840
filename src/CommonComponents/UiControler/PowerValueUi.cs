/*
 * Resource label fixed to Power: it shows the current value over the PLAYER_RES_MAXVALUE cap, for
 * example 1,250/100, and its add button opens the hero shop on the Stamina tab and logs the click.
 */
using Common.Utilities;
using GameConfigs;
using GameEvent.Events;
using Scene_Main_Menu.Special_Shop;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace CommonComponents.UiControler
{
    public class PowerValueUi : BasePlayerResourceUi
    {
        public override void OnBtnAddValueClicked()
        {
            MessageBroker.Default.Publish(new GameEvent.Events.Common.OpenHeroShopEvent(SpecialShopTab.Stamina));
            AnalyticsManager.LogButtonClick(ButtonName.ShopPower);
        }

        public override void RefreshUi()
        {
            TextValue.text = string.Format("{0:N0}/{1}", _playerManager.GetValue(PlayerResourceType.Power),
                Singleton<GameConfigManager>.Instance.GetValue().PLAYER_RES_MAXVALUE);
        }
    }
}

/*
 * Shows the player's stamina as current over maximum and sends the add-value button to the hero
 * shop's stamina tab.
 */
using GameEvent.Events.Common;
using Scene_Main_Menu.Special_Shop;
using UniRx;

namespace CommonComponents.UiControler
{
	public class StaminaValueUi : BasePlayerResourceUi
	{
		public override void OnBtnAddValueClicked ()
		{
			// The shop is opened through the UniRx message broker, so this UI does not need a
			// reference to the shop.
			MessageBroker.Default.Publish(new OpenHeroShopEvent(SpecialShopTab.Stamina));
			AnalyticsManager.LogButtonClick(ButtonName.ShopStamina);
		}

		public override void RefreshUi ()
		{
			// N0 adds group separators and drops decimals, so 1234 reads "1,234" in an English
			// culture; the maximum comes from the game config.
			TextValue.text = string.Format ("{0:N0}/{1}", _playerManager.GetValue(GameEvent.Events.PlayerResourceType.Stamina), Common.Utilities.Singleton<GameConfigs.GameConfigManager>.Instance.GetValue().PLAYER_RES_MAXVALUE);
		}
	}
}

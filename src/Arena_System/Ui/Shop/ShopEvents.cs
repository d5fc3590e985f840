/*
 * Shop messages: a redraw request and a buy confirmation that carries the chosen entry.
 */
using Arena_System.Data;

namespace Arena_System.Ui.Shop {
	public class RefreshArenaShopEvent {
	}

	public class ShowPopupConfirmBuyArenaItem {
		public BaseArenaShopItem item;
	}
}

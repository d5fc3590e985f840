/*
 * Fills and shows a confirmation popup for one shop slot, then hides it again on close.
 * PresentSlotItem looks up the item and the price currency in the item database and fills the
 * name, detail, price and price icon. It then shows the popup and picks which button group is
 * visible from the free flag. Showing and hiding both go through a ShowUIWithCoverEvent on this
 * object's RectTransform, with the same coroutine flag and cover radius, so the two calls mirror
 * each other.
 */
using MainMenu;
using Inventory.LogicManger;
using UnityEngine;
using UnityEngine.UI;
using GameEvent;
using GameEvent.Events;
using Inventory.UIControler;

namespace MainMenu
{
    /// <summary>
    /// Empty marker event that carries no data.
    /// </summary>
    public class CloseMagicShopEvent : GameEvent.Contracts.IGameEvent
    {
    }
    
    public class ConfirmMagicShop : MonoBehaviour
    {
        [SerializeField] private MagicShopController magicShopController;

        [SerializeField] private IconVisualForReward itemVisual;
        [SerializeField] private Text textItemName;
        [SerializeField] private Text textItemDesc;
        [SerializeField] private Text textItemPrice;

        [SerializeField] private Image imgPriceType;

        [SerializeField] private GameObject freeClaimGroupButton;
        [SerializeField] private GameObject coverVideoReward;
        [SerializeField] private GameObject purchaseGroupButton;

        /// <summary>
        /// priceID is looked up as an item, so its item visual supplies the currency icon shown
        /// next to priceValue.
        /// </summary>
        public void PresentSlotItem(int itemID, int itemCount, int priceID, int priceValue,bool isFree = false)
        {
            var itemDatabase = Common.Utilities.Singleton<Database.DatabaseManager>.Instance.ItemDatabaseManager;

            var item = itemDatabase.GetItemById(itemID);

            

            // The item name is passed through GameSettingManager.GetString before display, while
            // the detail text comes straight from the item.
            textItemName.text = GameSettingManager.GetString(item.ItemName);
            textItemDesc.text = item.GetDetailString();
            textItemPrice.text = priceValue.ToString();

            imgPriceType.sprite = itemDatabase.GetItemVisual(priceID).Icon;

            // The popup is shown before the icon and buttons are set, so those updates land on a
            // panel that is already active.
            ShowThisPopUp();
            
            itemVisual.ShowIcon(item, itemCount);

            // The flag switches the groups as a pair. With isFree true, only the free-claim group
            // is shown; with false, the purchase group and the video-reward cover are shown and
            // the free-claim group is hidden.
            freeClaimGroupButton.SetActive(isFree);
            purchaseGroupButton.SetActive(!isFree);

            coverVideoReward.SetActive(!isFree);
           
        }
        
        public void ShowThisPopUp()
        {
            EventDispatcherPortal.Dispatch(new ShowUIWithCoverEvent(this.GetComponent<RectTransform>(), true,showCoroutine: true,canvasCoverRadius: 230f));

        }
        
        /// <summary>
        /// Every listed resource type returns the icon of one and the same item visual, and any
        /// other enum value returns null.
        /// </summary>
        Sprite GetResourceTypeTexture(PlayerResourceType type)
        {

            switch (type)
            {
                case PlayerResourceType.None:
                    return Common.Utilities.Singleton<Database.DatabaseManager>.Instance.ItemDatabaseManager.GetItemVisual(195).Icon;
                case PlayerResourceType.Gold:
                    return Common.Utilities.Singleton<Database.DatabaseManager>.Instance.ItemDatabaseManager.GetItemVisual(195).Icon;
                case PlayerResourceType.Gem:
                    return Common.Utilities.Singleton<Database.DatabaseManager>.Instance.ItemDatabaseManager.GetItemVisual(195).Icon;
                case PlayerResourceType.Stamina:
                    return Common.Utilities.Singleton<Database.DatabaseManager>.Instance.ItemDatabaseManager.GetItemVisual(195).Icon;
                case PlayerResourceType.Power:
                    return Common.Utilities.Singleton<Database.DatabaseManager>.Instance.ItemDatabaseManager.GetItemVisual(195).Icon;
                case PlayerResourceType.Exp:
                    return Common.Utilities.Singleton<Database.DatabaseManager>.Instance.ItemDatabaseManager.GetItemVisual(195).Icon;
                case PlayerResourceType.Level:
                    return Common.Utilities.Singleton<Database.DatabaseManager>.Instance.ItemDatabaseManager.GetItemVisual(195).Icon;
                case PlayerResourceType.InventorySlot:
                    return Common.Utilities.Singleton<Database.DatabaseManager>.Instance.ItemDatabaseManager.GetItemVisual(195).Icon;
                default:
                    return null;
            }
        }


        /// <summary>
        /// Dispatches the same cover event as ShowThisPopUp but with false, then reports the button
        /// click.
        /// </summary>
        public void CloseThisPopUp()
        {
            
            EventDispatcherPortal.Dispatch(new ShowUIWithCoverEvent(this.GetComponent<RectTransform>(), false,showCoroutine: true,canvasCoverRadius: 230f));

            GameSettingManager.ButtonClicked();
        }
    }
}

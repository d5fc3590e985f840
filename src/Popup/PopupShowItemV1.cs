using System.Collections.Generic;
using Common.Utilities;
using Inventory.UIControler;
using Managers.Inventory;
using Scene_Main_Menu.Special_Shop.Data;
using Services;
using UnityEngine;

namespace Popup
{
    // Lists the items just received; with the ads bonus a rewarded video grants them once more.
    public class PopupShowItemV1 : MonoBehaviour
    {
        private const string AdsPlacement = "DefaultRewardVideo";

        [SerializeField] private RectTransform itemContainer;
        [SerializeField] private GameObject btnAdsBonus;

        public List<ItemIdWithvalue> ItemIdList { get; set; }

        public void Refresh(bool adsBonus)
        {
            var icons = itemContainer.GetListComponent<IconVisualForReward>();
            for (int i = 0; i < icons.Count; i++)
            {
                var visible = ItemIdList != null && i < ItemIdList.Count;
                if (visible) icons[i].ShowIcon(ItemIdList[i].ItemId, ItemIdList[i].ItemValue);
                icons[i].SetActive(visible);
            }
            if (btnAdsBonus != null) btnAdsBonus.SetActive(adsBonus && UnityAdsManager.IsAvailable(AdsPlacement));
        }

        public void WatchAdsForBonus()
        {
            var items = ItemIdList;
            if (btnAdsBonus != null) btnAdsBonus.SetActive(false);
            UnityAdsManager.ShowUnityAds(AdsPlacement, () =>
            {
                foreach (var item in items)
                    Singleton<InventoryManager>.Instance.AddItem(item.ItemId, item.ItemValue);
            }, null);
        }
    }
}

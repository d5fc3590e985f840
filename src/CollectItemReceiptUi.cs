/*
 * Renders one exchange receipt of the collect-item event as a row: the required materials with the
 * player's owned amounts, the crafted item rewards plus an optional hero reward, a claim counter
 * and a claim button. A parent assigns receipt and then calls RefreshUi. ClaimReward passes that
 * receipt to the event manager, which RefreshUi caches. Icon slots are pooled: the lists only
 * grow, and slots beyond the current count are hidden rather than destroyed.
 */
using Assets.Scripts.Inventory.UIControler;
using Common.Utilities;
using GDradaNo.ColleciIteamEvent.Models;
using Hero.Models;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Database;
using Inventory.Models;
using Scene_Main_Menu.Special_Shop.Data;
using Managers.Inventory;
using Inventory.LogicManger;

public class CollectItemReceiptUi : MonoBehaviour
{
    [SerializeField]
    private GameObject itemPrefab;

    [SerializeField]
    private RectTransform matrialContainer;

    [SerializeField]
    private RectTransform rewardContainer;

    [SerializeField]
    private Button btnClaim;

    [Space(10)]
    [SerializeField]
    private Text textClaimCount;

    [SerializeField]
    private Text textMissionDetail;

    /// <summary>
    /// Slot pools are seeded in Awake from the icons already under the containers, then extended
    /// through TrashMan when a receipt needs more slots.
    /// </summary>
    private List<IconClickable> materialUiList;
    private List<IconClickable> rewardUiList;

    /// <summary>
    /// Assigned by the owning panel before each RefreshUi call.
    /// </summary>
    [HideInInspector]
    public ExchangeRewardReceipt receipt;

    private InventoryManager inventoryManager;
    private ItemDatabaseManager itemDatabaseManager;
    private DradaNo.ColleciIteamEvent.CollectItemEventManager manager;

    private void Awake()
    {
        materialUiList = matrialContainer.GetListComponent<IconClickable>();
        rewardUiList = rewardContainer.GetListComponent<IconClickable>();
    }

    public void RefreshUi()
    {
        // The singletons are fetched on the first refresh and reused afterwards.
        if (inventoryManager == null)
            inventoryManager = Singleton<InventoryManager>.Instance;

        if (itemDatabaseManager == null)
            itemDatabaseManager = Singleton<DatabaseManager>.Instance.ItemDatabaseManager;

        if (manager == null)
            manager = Singleton<DradaNo.ColleciIteamEvent.CollectItemEventManager>.Instance;

        var materials = receipt.MaterialList;
        var itemCrafteds = receipt.ItemsCrafted;
        var heroCrafted = receipt.HeroCrafted;

        var totalClaimCount = receipt.ClaimCount;
        var haveRemainClaimCount = manager.GetCurrentClaimCount(receipt);

        // Shows ClaimCount minus the manager's count, over ClaimCount. With ClaimCount 5 and
        // GetCurrentClaimCount returning 3, the label reads 2/5.
        textClaimCount.text = string.Format("{0}/{1}", totalClaimCount - haveRemainClaimCount, totalClaimCount);

        var textMissonData = itemDatabaseManager.GetItemById(214).GetDisplayName();

        btnClaim.interactable = manager.IsRewardVail(receipt);

        var currentMatCounter = materials.Count;
        var currentMatUICounter = materialUiList.Count;

        if (currentMatUICounter < currentMatCounter)
        {
            var newUiList = new List<IconClickable>();
            TrashMan.AddMissingItemToList(currentMatUICounter, currentMatCounter, itemPrefab, matrialContainer, out newUiList);
            materialUiList.AddRange(newUiList);
        }

        var currentUiCounter = rewardUiList.Count;
        var currentItemCounter = itemCrafteds.Count;
        // One extra slot is reserved when the rewards include a hero with a real id, so two items
        // plus a hero need three slots.
        var neededUiCounter = currentItemCounter + (heroCrafted != null && heroCrafted.id != Hero.Data.HeroId.None ? 1 : 0);

        if (currentUiCounter < neededUiCounter)
        {
            var newUiList = new List<IconClickable>();
            TrashMan.AddMissingItemToList(currentUiCounter, neededUiCounter, itemPrefab, rewardContainer, out newUiList);
            rewardUiList.AddRange(newUiList);
        }

        for (int i = 0; i < materialUiList.Count; i++)
        {
            if (i < currentMatCounter)
            {
                // Materials that are not inventory items get their owned value from
                // GetNoneItemValue. Inventory items come from GetItem, and a missing entry falls
                // back to the database definition with value 0. The second argument to
                // ShowMaterialIcon is the amount the receipt requires.
                if (!inventoryManager.IsItem(materials[i].ItemId))
                {
                    var item = itemDatabaseManager.GetItemById(materials[i].ItemId);
                    item.ItemValue = inventoryManager.GetNoneItemValue(materials[i].ItemId);
                    materialUiList[i].ShowMaterialIcon(item, materials[i].ItemValue);
                }
                else
                {
                    var item = inventoryManager.GetItem(materials[i].ItemId, false);
                    if (item == null)
                    {
                        item = itemDatabaseManager.GetItemById(materials[i].ItemId);
                        item.ItemValue = 0;
                    }
                    materialUiList[i].ShowMaterialIcon(item, materials[i].ItemValue);
                }
            }

            // Runs for every slot, so slots left over from a larger earlier receipt are hidden.
            materialUiList[i].SetActive(i < currentMatCounter);
        }

        for (int x = 0; x < rewardUiList.Count; x++)
        {
            if (x < currentItemCounter)
            {
                rewardUiList[x].ShowIcon(itemCrafteds[x].ItemId, itemCrafteds[x].ItemValue);
            }

            rewardUiList[x].SetActive(x < currentItemCounter);
        }

        // The hero takes the slot right after the items, which the loop above has just hidden.
        // With two items it lands at index 2 and is shown again here.
        if (heroCrafted != null)
        {
            if (heroCrafted.id != Hero.Data.HeroId.None)
            {
                rewardUiList[currentItemCounter].ShowIcon(heroCrafted.id, heroCrafted.star, heroCrafted.level);
                rewardUiList[currentItemCounter].SetActive(true);
            }
        }
    }

    public void SetActivce(bool isActive)
    {
        this.gameObject.SetActive(isActive);
    }

    public void ClaimReward()
    {
        manager.ClaimReward(receipt);
    }
}

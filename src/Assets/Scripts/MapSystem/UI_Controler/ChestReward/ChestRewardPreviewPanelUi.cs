/*
 * Popup that previews one chest reward and lets the player claim it. Init caches the icon slots
 * under the container and the map database, and binds the confirm button to OnClaimReward.
 * RefreshUi, which needs chestData set first, writes the title. It enables confirm only when the
 * map is passed with the minimum stars and the chest is still unclaimed. It then shows one icon
 * per item, plus one for a hero reward. Claiming hands off to the chest data and then dispatches
 * ChestRewardClaimedEvent.
 */
using Common.Utilities;
using Database;
using GameEvent;
using Inventory.UIControler;
using MapSystem.DataBase;
using MapSystem.LogicManager;
using MapSystem.UI_Controler;
using PlayerData;
using Scene_Main_Menu.Special_Shop.Data;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Avail after a stage pass
/// </summary>
namespace Assets.Scripts.MapSystem.UI_Controler.ChestReward
{
    public class ChestRewardPreviewPanelUi : global::Common.UI.Popup.BasePopupUi
    {
        [SerializeField]
        private RectTransform rewardContainer;

        [SerializeField]
        private GameObject itemPrefab;

        private List<IconVisualForReward> iconVisualList;

        private MapDatabaseManager mapDatabaseManager;

        public ChestRewardDataModel chestData;

        protected override void Init()
        {
            base.Init();

            iconVisualList = rewardContainer.GetListComponent<IconVisualForReward>();

            mapDatabaseManager = Singleton<DatabaseManager>.Instance.MapDatabaseManager;

            AddConfirmClickEvent(OnClaimReward);
        }

        public void RefreshUi()
        {
            if (chestData != null)
            {
                // The map database is fetched here as well, in case RefreshUi runs before Init has
                // cached it.
                if (mapDatabaseManager == null)
                {
                    mapDatabaseManager = Singleton<DatabaseManager>.Instance.MapDatabaseManager;
                }

                // Stage and map indexes are zero-based and shown plus one. StageId 0 with the map
                // at index 2 of its stage gives "Win map 1-3".
                SetTitle($"Win map {chestData.StageId + 1}-{mapDatabaseManager.GetMapIdInStage(chestData.MapId) + 1} to claim rewards");

                bool isClaimed = Singleton<PlayerManager>.Instance.IsGetChestReward(chestData.ChestId);

                // For a claimed chest, this overwrites the title set just above.
                if (isClaimed)
                    SetTitle("This reward is claimed");

                // Both conditions must hold. A map passed with too few stars, or an already
                // claimed chest, leaves the button disabled.
                btnConfirm.interactable = mapDatabaseManager.IsPassMap(chestData.MapId, chestData.MinimumStar) && !isClaimed;


                List<ItemIdWithvalue> itemList = chestData.Item;
                var heroReward = chestData.Hero;

                int soundCount = itemList.Count;

                var defSoundNeed = new List<IconVisualForReward>();

                // When there are more items than slots, extra icon objects are created from
                // itemPrefab and returned through defSoundNeed. They are added to the cached list,
                // so the number of slots grows across refreshes and never shrinks.
                TrashMan.AddMissingItemToList(iconVisualList.Count, soundCount + (heroReward.Id != global::Hero.Data.HeroId.None ? 1 : 0), itemPrefab, rewardContainer, out defSoundNeed, Vector3.one);

                iconVisualList.AddRange(defSoundNeed);

                // Slots past the item count are hidden. With 3 items and 5 slots, slots 0 to 2 are
                // filled and shown, and slots 3 and 4 are hidden.
                for (int i = 0; i < iconVisualList.Count; i++)
                {
                    if (i < soundCount)
                    {
                        iconVisualList[i].ShowIcon(itemList[i].ItemId, itemList[i].ItemValue);
                    }
                    iconVisualList[i].SetActive(i < soundCount);
                }

                // A hero reward takes the slot right after the last item and turns it back on
                // after the loop has hidden it.
                if (chestData.Hero.Id != global::Hero.Data.HeroId.None)
                {
                    iconVisualList[soundCount].ShowIcon(heroReward.Id, heroReward.HeroStar, heroReward.HeroLevel);
                    iconVisualList[soundCount].SetActive(true);

                }
            }
        }

        public void OnClaimReward()
        {
            if (chestData != null)
            {
                chestData.OnClaimReward();

                EventDispatcherPortal.Dispatch<ChestRewardClaimedEvent>(new ChestRewardClaimedEvent());
            }
            else
            {
                Debug.Log("Chest Data ");
            }
        }
    }
}

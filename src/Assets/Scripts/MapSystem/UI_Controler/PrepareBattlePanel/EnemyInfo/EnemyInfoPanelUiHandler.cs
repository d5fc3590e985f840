/*
 * Shows the heroes of an enemy map item one at a time, along with every reward it can give, and
 * opens item or skill detail popups when their icons are clicked. RefreshUi must be called with a
 * MapItem first: it resets to the first hero, draws it through RefreshHeroInfo and rebuilds the
 * reward icons. The next and previous buttons move currentHeroIndex and draw the hero again from
 * mapItem.HeroList. While the panel is enabled it listens for click messages, and those
 * subscriptions and pending one-frame timers share a CompositeDisposable that OnDisable clears.
 */
using System.Collections.Generic;
using Assets.Scripts.Inventory.UIControler;
using Common.Utilities;
using Database;
using GameEvent;
using GameEvent.Events;
using GameEvent.Events.Hero;
using Hero.Manager;
using Hero.Models;
using Hero.UI_Controler;
using Inventory.LogicManger;
using Inventory.Models;
using Inventory.UIControler;
using MapSystem.Model;
using UIControlder;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Popup;

namespace Assets.Scripts.MapSystem.UI_Controler.PrepareBattlePanel.EnemyInfo
{
    public class EnemyInfoPanelUiHandler : MonoBehaviour
    {
        [SerializeField] private HeroShowupManager heroShowup;
        [SerializeField] private HeroInfoUi heroInfoPanel;
        [SerializeField] [Space(10)] private Button closeBtn;
        [SerializeField] private Button prevBtn;
        [SerializeField] private Button nextBtn;
        [SerializeField] [Space(10)] private RectTransform rewardContainer;
        [SerializeField] private GameObject rewardPrefab;
        [SerializeField] private RectTransform itemDetailRectTransform;
        [SerializeField] private RectTransform skillDetailRectTransform;

        private ItemDetailPopup itemDetailPopup;
        private HeroSkillPopUp skillDetailPopup;

        /// <summary>
        /// Pool of reward icons. It starts with the icons already under rewardContainer and only
        /// grows; spare icons are hidden, not destroyed.
        /// </summary>
        private List<IconClickable> iconRewardUiList;

        /// <summary>
        /// Index into mapItem.HeroList of the hero on screen. The page checks keep it between 0 and
        /// Count - 1.
        /// </summary>
        private int currentHeroIndex;
        private HeroDatabaseManager heroDatabaseManager;
        private CompositeDisposable disposable = new CompositeDisposable();
        private ItemDatabaseManager itemDatabase;
        /// <summary>
        /// Set by RefreshUi and null until then, which is why the button handlers test it.
        /// </summary>
        [HideInInspector] public MapItem mapItem;

        private void Awake()
        {
            //Config list
            iconRewardUiList = rewardContainer.GetListComponent<IconClickable>();

            heroDatabaseManager = Singleton<DatabaseManager>.Instance.HeroDatabaseManager;
            itemDatabase = Singleton<DatabaseManager>.Instance.ItemDatabaseManager;

            itemDetailPopup = itemDetailRectTransform.GetComponent<ItemDetailPopup>();
            skillDetailPopup = skillDetailRectTransform.GetComponent<HeroSkillPopUp>();

            closeBtn.onClick.AddListener(() => { ClosePanel(); });

            nextBtn.onClick.AddListener(() =>
            {
                // Stops at the last hero. With three heroes, index 2 makes IsLastPage true and the
                // click does nothing.
                if (IsLastPage()) return;

                currentHeroIndex++;
                if (mapItem != null)
                    RefreshHeroInfo(mapItem.HeroList);
            });

            prevBtn.onClick.AddListener(() =>
            {
                if (IsFirstPage() || mapItem == null) return;

                currentHeroIndex--;

                RefreshHeroInfo(mapItem.HeroList);
            });
        }

        private void OnEnable()
        {
            // Subscriptions are made again on each enable, and OnDisable clears them, so handlers
            // do not pile up across enable and disable cycles.
            MessageBroker.Default.Receive<ItemClickEvent>().Subscribe(OnItemClick).AddTo(disposable);
            MessageBroker.Default.Receive<HeroSkillIconClickedEvent>().Subscribe(OnSkillClicked).AddTo(disposable);

            ApplicationHandler.AddBackPressListenner(ClosePanel, gameObject);
        }

        private void ClosePanel()
        {
            EventDispatcherPortal.ShowUIWithCoverEvent(transform.rectTransform(), isOpenning: false, forceRemoveCover: true, 230f);
        }

        private void OnSkillClicked(HeroSkillIconClickedEvent @event)
        {
            // The popup is activated first and gets its data one frame later. Its timer is added
            // to disposable, so disabling the panel before that frame cancels the refresh.
            skillDetailRectTransform.gameObject.SetActive(true);
            skillDetailPopup.Interactable = false;

            Observable.TimerFrame(1).Subscribe(l =>
            {
                skillDetailPopup.RefreshUi(@event.HeroId, @event.SkillId, @event.SkillLevel);
            }).AddTo(disposable);

            EventDispatcherPortal.ShowUIWithCoverEvent(skillDetailRectTransform, isOpenning: true, forceRemoveCover: true, 230f);
        }

        private void OnItemClick(ItemClickEvent @event)
        {
            // Only ShowPopupItemDetail is handled; any other action type is ignored.
            if (@event.Type == ActionType.ShowPopupItemDetail)
            {
                itemDetailRectTransform.gameObject.SetActive(true);
                itemDetailPopup.IsInInventory = false;
                itemDetailPopup.IsLeftPanel = false;

                Observable.TimerFrame(1).Subscribe(l =>
                {
                    itemDetailPopup.Item = @event.Item;
                }).AddTo(disposable);

                EventDispatcherPortal.ShowUIWithCoverEvent(itemDetailRectTransform, isOpenning: true, forceRemoveCover: true, 230f);
            }
        }

        private void OnDisable()
        {
            disposable.Clear();
            // Clears the shown hero so the next RefreshUi starts from a blank info panel.
            heroInfoPanel.Hero = null;
        }

        public void RefreshUi(MapItem data)
        {
            mapItem = data;

            // Every refresh starts at the first hero, whatever page was open before.
            currentHeroIndex = 0;
            var heros = mapItem.HeroList;

            RefreshHeroInfo(heros);
            RefreshRewardUi();
        }

        private bool IsLastPage()
        {
            return currentHeroIndex == mapItem.HeroList.Count - 1;
        }

        private bool IsFirstPage()
        {
            return currentHeroIndex == 0;
        }

        private void RefreshRewardUi()
        {
            // Only the first list is deep-cloned, so appending to it leaves mapItem's ListReward1
            // unchanged; lists 2 and 3 are appended after it in order. With 2, 1 and 3 entries,
            // rewardList holds 6.
            var rewardList = (List<RandomReward>)Utilities.DeepClone(mapItem.ListReward1.ItemList);
            rewardList.AddRange(mapItem.ListReward2.ItemList);
            rewardList.AddRange(mapItem.ListReward3.ItemList);

            var needUi = rewardList.Count;
            var currentCount = iconRewardUiList.Count;

            List<IconClickable> result;
            // The icons returned in result are added to the pool; the loop below expects the pool
            // to hold at least needUi icons after this.
            TrashMan.AddMissingItemToList(currentCount, needUi, rewardPrefab, rewardContainer, out result, Vector3.one);

            iconRewardUiList.AddRange(result);

            // Walks the whole pool. The first needUi icons show rewards and the rest are hidden;
            // with 8 icons and 6 rewards, indices 6 and 7 are hidden.
            for (var i = 0; i < iconRewardUiList.Count; i++)
            {
                if (i < needUi)
                {
                    //Hiển bị icon
                    var item = iconRewardUiList[i];

                    item.ActionType = ActionType.ShowPopupItemDetail;
                    item.ShowIcon(itemId: rewardList[i].ItemId, 0);
                }

                iconRewardUiList[i].SetActive(i < needUi);
            }

            // Recomputes the scroll width after icons were shown or hidden.
            rewardContainer.GetComponent<UpdateScrollSize>().UpdateHorizontalLayout();
        }

        private void RefreshHeroInfo(List<HeroDataInMap> enemyHeros)
        {
            // Needs a valid index; an empty HeroList would throw here.
            var heroDataInMap = enemyHeros[currentHeroIndex];

            var heroItemIds = heroDataInMap.HeroItem;
            List<BaseItem> heroItem = null;
            // When the hero has no item ids, heroItem stays null and is passed as null to both
            // GetHero and RefreshItem.
            if (heroItemIds != null)
            {
                heroItem = itemDatabase.GetItemList(heroItemIds.ToArray());
            }

            var hero = heroDatabaseManager.GetHero(
                heroId: heroDataInMap.Id,
                upgradeLevel: heroDataInMap.HeroStar,
                level: heroDataInMap.HeroLevel,
                items: heroItem,
                skillLevel: heroDataInMap.HeroSkillLevel
            );

            heroShowup.CurrentHero = hero;
            // The item refresh waits two frames and is bound to this component's lifetime, not to
            // disposable, so OnDisable does not cancel it.
            Observable.TimerFrame(2).Subscribe(l => { heroShowup.RefreshItem(heroItem); }).AddTo(this);

            heroInfoPanel.Hero = hero;
            heroInfoPanel.RefreshUi(showSkillButton: true);

            // With a single hero, both buttons are disabled.
            nextBtn.interactable = !IsLastPage();
            prevBtn.interactable = !IsFirstPage();
        }
    }
}

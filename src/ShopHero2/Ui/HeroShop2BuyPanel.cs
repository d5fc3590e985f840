/*
 * Runs the pack purchase screen in two modes. In pick mode the player toggles hero cards and must
 * pick numberHeroPurchase unowned heroes. In random mode the heroes are drawn from the pack's
 * unowned ones once the store reports success. Slot cards publish HS2EventOnHeroCardSelected,
 * OnHeroCardClicked keeps heroSelectedList in step with the cards, and RefresListHeroSelected
 * redraws the picked icons and gates the buy button. Buy hands the pack id to the purchase
 * manager, and ReceiveResult grants the heroes, counts the purchase and resets the screen. packId
 * and IsPickRandomHero must be set before the panel is enabled, because OnEnable builds everything
 * from them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Database;
using GameEvent;
using GameEvent.Events.Common;
using GameEvent.Events.Popup;
using Hero.Manager;
using Hero.Models;
using Inventory.UIControler;
using LuckySummon;
using ShopHero2.Data;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace ShopHero2.Ui
{
    public class HeroShop2BuyPanel : MonoBehaviour, IAPOrder
    {
        // ------------------ REFENENCES ------------------
        [SerializeField] private HeroShop2Database        database;
        
        [Space(10)]
        [SerializeField] private RectTransform            container;
        [SerializeField] private GameObject               slotPrefab;
        [SerializeField] private UIControlder.UpdateScrollSize updateScrollSize;

        [Space(10)]
        [SerializeField] private Button                   btnBuy;
        [SerializeField] private Text                     textPrice;

        [SerializeField] private List<IconVisualForReward> heroIconSelectedList;


        // ------------------ PROPERTIES ------------------
        public HeroShop2PackId packId;
        /// <summary>
        /// Set by the opening panel before enabling; in random mode cards can't be selected and the
        /// picked-icon row stays hidden.
        /// </summary>
        public bool            IsPickRandomHero;

        // ------------------- PRIVATE -------------
        [SerializeField] private int numberHeroPurchase = 3;
        /// <summary>
        /// Holds the card selection subscription between OnEnable and OnDisable.
        /// </summary>
        private CompositeDisposable disposable;

        private List<HeroShop2Slot> slotUiList;
        /// <summary>
        /// Reset to empty on every enable and after each successful purchase; entries are kept
        /// unique by hero id.
        /// </summary>
        private List<MinimalHeroData> heroSelectedList;

        private HeroDatabaseManager heroDatabaseManager;


        #region Init

        private void Awake()
        {
            disposable = new CompositeDisposable();
            slotUiList = new List<HeroShop2Slot>();
        }

        private void OnEnable()
        {
            // Subscribed on enable and cleared on disable, so only an enabled panel reacts to card
            // clicks.
            MessageBroker.Default.Receive<HS2EventOnHeroCardSelected>()
                          .Subscribe(OnHeroCardClicked)
                          .AddTo(disposable);

            // A fresh list each time the panel opens; Refresh also clears every card's selected
            // flag, so the picks and the cards start out agreeing.
            heroSelectedList = new List<MinimalHeroData>();
            
            Refresh();
            RefresListHeroSelected();
        }

        private void OnHeroCardClicked(HS2EventOnHeroCardSelected @event)
        {
            if (IsPickRandomHero) return;
            
            if (@event.IsSelected)
            {
                // The slot already flipped its own flag to selected before publishing, so a pick
                // past the limit is turned back off here. Example: with 3 of 3 picked, a fourth
                // click reverts that card and leaves the list unchanged.
                if (heroSelectedList.Count >= numberHeroPurchase)
                {
                    SetCardSelected(@event.HeroData, false);
                    return;
                }

                // A repeated select for a hero already in the list is ignored.
                if (!heroSelectedList.Exists(data => data.id == @event.HeroData.id))
                {
                    heroSelectedList.Add(@event.HeroData);
                    
                    SetCardSelected(@event.HeroData, true);
                }
            }
            else
            {
                // Removes by id rather than by reference, so any entry for that hero is dropped.
                heroSelectedList.RemoveAll(data => data.id == @event.HeroData.id);
                
                SetCardSelected(@event.HeroData, false);
            }
            
            RefresListHeroSelected();
        }

        /// <summary>
        /// Matches slots by hero id, hidden ones included, and sets both the flag and the highlight
        /// image.
        /// </summary>
        private void SetCardSelected(MinimalHeroData heroData, bool selected)
        {
            foreach (var heroShop2Slot in slotUiList)
            {
                if (heroShop2Slot.HeroData.id == heroData.id)
                {
                    heroShop2Slot.SetCardSelected(selected);
                }
            }
        }
        
        

        private void OnDisable()
        {
            // Clear rather than Dispose, so the same CompositeDisposable accepts the subscription
            // again on the next OnEnable.
            disposable.Clear();
        }


        // ------------------ INTERNAL ------------------
        
        private void InitUiList()
        {
            // The slot pool only grows. When the pack has more heroes than there are slots,
            // TrashMan is asked for the missing ones from index numberSlot up to
            // numberDataRequired. Extra slots left from a larger earlier pack stay and are hidden
            // by Refresh.
            int numberDataRequired = database.GetPack(packId).heroList.Count;
            
            int numberSlot = slotUiList.Count;

            if (numberSlot < numberDataRequired)
            {
                TrashMan.AddMissingItemToList(numberSlot, numberDataRequired, slotPrefab, container, out List<HeroShop2Slot> itemAdded);

                slotUiList.AddRange(itemAdded);
            }
        }

        private void Refresh()
        {
            InitUiList();
            
            List<MinimalHeroData> itemDataList = database.GetPack(packId).heroList;

            int dataCount = itemDataList.Count;
            int uiCount   = slotUiList.Count;

            // Slots past the pack's hero count are hidden. Each shown slot gets its hero, loses
            // any previous highlight, and is made selectable only in pick mode.
            for (int i = 0; i < uiCount; i++)
            {
                slotUiList[i].SetActive(i < dataCount);

                if (i < dataCount)
                {
                    slotUiList[i].IsCardSelected = false;
                    slotUiList[i].HeroData       = itemDataList[i];
                    slotUiList[i].IsSelectable   = !IsPickRandomHero;
                    slotUiList[i].Refresh();
                }
            }

            updateScrollSize.UpdateHorizontalLayout();

            // A fixed price text is shown whenever the store returns a null or empty localized
            // string.
            var buyText = GameSingleton.Instance.InappPurchaseManager.GetLocalizePriceString(packId);
            textPrice.text = string.IsNullOrEmpty(buyText) ? "$99.99" : buyText;
        }


        private void RefresListHeroSelected()
        {
            if (heroDatabaseManager == null)
            {
                heroDatabaseManager = Common.Utilities.Singleton<DatabaseManager>.Instance.HeroDatabaseManager;
            }

            // Without a serialized icon row this returns early, so the buy button is also left as
            // it was.
            if (heroIconSelectedList == null) return;

            int numberHeroSelected = heroSelectedList.Count;

            // Icon i shows the i-th pick; icons past the pick count, and every icon in random
            // mode, are hidden.
            for (int i = 0; i < heroIconSelectedList.Count; i++)
            {
                heroIconSelectedList[i]
                   .SetActive(i < numberHeroSelected && !IsPickRandomHero);

                if (i < numberHeroSelected)
                {
                    heroIconSelectedList[i].ShowIcon(heroSelectedList[i]);
                }
            }

            int numberAvaiableHero = GetNumberHeroAvaiable();

            var totalClaimCount = PlayerData.PlayerManager.Instance.GetHeroShop2PackBuyCount(packId);
            var packBuyCount = database.GetPack(packId).BuyCount;

            // Enabled while the player's purchases of this pack are under its BuyCount and at
            // least numberHeroPurchase heroes remain unowned. Example: BuyCount 1, bought 0, 2
            // unowned and numberHeroPurchase 3 gives a disabled button. The pick count is not
            // checked here; Buy checks it.
            btnBuy.interactable = totalClaimCount < packBuyCount && !(numberAvaiableHero < numberHeroPurchase);
        }

        private int GetNumberHeroAvaiable()
        {
            var heroManager = Common.Utilities.Singleton<Hero.Manager.HeroManager>.Instance;

            List<MinimalHeroData> allHeros = database.GetPack(packId).heroList;

            // Counts the heroes in the pack that the player doesn't own.
            int numberHeroAvaiable = allHeros.Count(data => !heroManager.IsContainHero(data.id));

            return numberHeroAvaiable;
        }
        
        
        private List<MinimalHeroData> GetAvailableHero()
        {
            int                      numberHeroAvaiable = GetNumberHeroAvaiable();
            var                      heroManager        = Common.Utilities.Singleton<Hero.Manager.HeroManager>.Instance;
            List<MinimalHeroData>    allHeros           = database.GetPack(packId).heroList;
            int                      numHero            = allHeros.Count;
            List<MinimalHeroData>    availableHeros     = new List<MinimalHeroData>();

            // Fewer unowned heroes than required gives an empty list, and this check also keeps
            // the draw loop below from running forever.
            if (numberHeroAvaiable < numberHeroPurchase)
            {
                return availableHeros;
            }
            
            // Draws uniformly from the whole pack and keeps a hero only if it is unowned and not
            // yet drawn, so the loop ends once numberHeroPurchase distinct heroes are collected.
            // Example: with 10 heroes, 4 unowned and 3 needed, it keeps drawing until three of the
            // four are found.
            while (availableHeros.Count < numberHeroPurchase)
            {
                var data = allHeros[Random.Range(0, numHero)];
                if (!heroManager.IsContainHero(data.id) && !availableHeros.Exists(data1 => data1.id == data.id))
                {
                    availableHeros.Add(data);
                }
            }

            return availableHeros;
        }

        #endregion

        #region Events

        /// <summary>
        /// Pick mode re-checks the buy limit and the pick count before starting the store flow;
        /// random mode goes straight to the store.
        /// </summary>
        public void Buy()
        {
            if (!IsPickRandomHero)
            {
                var totalClaimCount = PlayerData.PlayerManager.Instance.GetHeroShop2PackBuyCount(packId);
                var packBuyCount    = database.GetPack(packId).BuyCount;

                if (totalClaimCount >= packBuyCount) return;
                
                if (heroSelectedList.Count < numberHeroPurchase)
                {
                    MessageBroker.Default.Publish(new OpenMessagePopupEvent("Pick 3 Heroes!"));
                    
                    return;
                }
            }
            
            // Passes this panel as the order object; ReceiveResult is where this panel handles the
            // result code.
            GameSingleton.Instance.InappPurchaseManager.BuyConsumable(packId, this);
        }

        #endregion

        /// <summary>
        /// Only a result code of 0 grants anything; any other code leaves the selection and the
        /// counts unchanged.
        /// </summary>
        public void ReceiveResult(int resultCode)
        {
            if (resultCode == 0)
            {
                // In random mode the heroes are drawn here, after the payment result, from
                // whatever is unowned at that moment.
                if (IsPickRandomHero)
                {
                    heroSelectedList = GetAvailableHero();
                }
                
                // The buy count is raised before the screen is redrawn, so the
                // RefresListHeroSelected call below sees the new limit state.
                PlayerData.PlayerManager.Instance.AddHeroShop2PackBuyCount(packId, 1);

                Common.Utilities.Singleton<Hero.Manager.HeroManager>.Instance.AddHeros(heroSelectedList);

                var luckySummonItems = new List<LuckySummonItem>();

                foreach (var minimalHeroData in heroSelectedList)
                {
                    // Each granted hero becomes a reward entry carrying its id, star and level for
                    // the reward popup.
                    luckySummonItems.Add(new LuckySummonItem
                    {
                        HeroId    = minimalHeroData.id,
                        HeroStar  = minimalHeroData.star,
                        HeroLevel = minimalHeroData.level,
                        ItemId    = -1,
                    });
                }
                
                MessageBroker.Default.Publish(new OpenPopupMultilItem(luckySummonItems));

                // Resets the picks, then redraws the cards, owned labels and buy button for the
                // new ownership.
                heroSelectedList = new List<MinimalHeroData>();
                
                Refresh();
                RefresListHeroSelected();
            }
        }

        public void Close()
        {
            // Hides this panel through the shared cover event.
            EventDispatcherPortal.ShowUIWithCoverEvent(transform.rectTransform(), false, true);
        }
    }
}

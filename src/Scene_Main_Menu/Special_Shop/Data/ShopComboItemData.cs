/*
 * Data types for hero combo packs. A ComboItem bundles a hero with level, star and skill levels, a
 * list of item ids, a sale percentage and bonus resources. On purchase it records mission
 * progress, creates and adds the hero, shows the hero popup, assigns the items to the hero and
 * credits each bonus. ShopComboItemData is the asset that holds the combo list and the
 * per-resource bonus badge styles that the combo UI looks up.
 */
namespace Scene_Main_Menu.Special_Shop.Data
{
    using Common.Utilities;
    using Database;
    using GameEvent.Events;
    using GameEvent.Events.Reward;
    using Inventory.Models;
    using global::Hero.Data;
    using System;
    using System.Collections.Generic;
    using UniRx;
    using UnityEngine;
    [Serializable]
    public class GameResource
    {
        public int value;
        public PlayerResourceType type;
    }
    [Serializable]
    public class ComboItem : IShopItem
    {
        [SerializeField]
        private ComboId id;
        [SerializeField]
        private HeroId heroId;
        [SerializeField]
        private int level;
        [SerializeField]
        private int star;
        [SerializeField]
        private List<int> items;
        [SerializeField]
        private List<int> skillLevels;
        /// <summary>
        /// Percentage off, used by ComboPanelUiHandler both in the sale title and to rebuild the
        /// old price.
        /// </summary>
        [SerializeField]
        private int saleOffValue;
        [SerializeField]
        [Space(10)]
        private List<GameResource> bonusResources;

        public int SaleOffValue
        {
            get
            {
                return saleOffValue;
            }

            set
            {
                saleOffValue = value;
            }
        }

        public ComboId Id
        {
            get
            {
                return id;
            }

            set
            {
                id = value;
            }
        }

        public HeroId HeroId
        {
            get
            {
                return heroId;
            }

            set
            {
                heroId = value;
            }
        }

        public int Level
        {
            get
            {
                return level;
            }

            set
            {
                level = value;
            }
        }

        public int Star
        {
            get
            {
                return star;
            }

            set
            {
                star = value;
            }
        }

        public List<int> Items
        {
            get
            {
                return items;
            }

            set
            {
                items = value;
            }
        }

        public List<int> SkillLevels
        {
            get
            {
                return skillLevels;
            }

            set
            {
                skillLevels = value;
            }
        }

        public List<GameResource> BonusResources
        {
            get
            {
                return bonusResources;
            }

            set
            {
                bonusResources = value;
            }
        }

        /// <summary>
        /// Runs the reward steps in this order: record mission progress, create and add the hero
        /// from the stored stats, show the hero popup, give the hero the item list, then credit
        /// each bonus resource as a positive amount.
        /// </summary>
        public void OnPurchaseCompleted()
        {
            MessageBroker.Default.Publish(new Assets.Scripts.DradaNo.Base.GameEvents.RecordIAPMissionProgressEvent(
                DradaNo.Base.IAPMissionType.PurchaseCombo, 1));
            var hero = DatabaseManager.Instance.HeroDatabaseManager.GetHero(heroId, star, level, skillLevel: skillLevels);
            Common.Utilities.Singleton<global::Hero.Manager.HeroManager>.Instance.AddHero(hero);
            GameEvent.EventDispatcherPortal.Dispatch(new ShowPopupHero(hero.HeroId, hero.HeroStar, hero.HeroLevel));
            // The hero is created without items in the call above; the items are attached through
            // the inventory manager afterwards.
            Common.Utilities.Singleton<Managers.Inventory.InventoryManager>.Instance.SetItemsForHero(hero.HeroId, this.items);
            for (var i = 0; i < bonusResources.Count; i++)
            {
                Common.Utilities.Singleton<PlayerData.PlayerManager>.Instance.ConsumeResourceValue(this.bonusResources[i].type, bonusResources[i].value, true);
            }
        }

        /// <summary>
        /// Counts one slot per item id the inventory manager recognises. Items [a, b, c] where only
        /// a and b are recognised give 2. SpecialItem instead sums quantities.
        /// </summary>
        public int SpaceInInventory()
        {
            var mgr = Common.Utilities.Singleton<Managers.Inventory.InventoryManager>.Instance;
            var spaceInInventory = 0;
            for (var i = 0; i < items.Count; i++)
            {
                if (mgr.IsItem(items[i])) spaceInInventory += 1;
            }
            return spaceInInventory;
        }
    }

    [Serializable]
    public class BonusItemVisual
    {
        [SerializeField]
        public PlayerResourceType Type;
        [SerializeField]
        public Sprite Visual;
        [SerializeField]
        public Color TextColor;
    }

    [CreateAssetMenu(fileName = "Hero Combo", menuName = "Hero Shop/Combo Pack")]
    public class ShopComboItemData : ScriptableObject
    {
        [SerializeField]
        private List<ComboItem> comboList = new List<ComboItem>();
        [SerializeField]
        private List<BonusItemVisual> bonusImage = new List<BonusItemVisual>();

        /// <summary>
        /// Linear scan that returns the first style whose Type matches, or null when none does.
        /// </summary>
        public BonusItemVisual GetBonusVisual(PlayerResourceType type)
        {
            foreach (var item in bonusImage)
            {
                if (item.Type == type) return item;
            }
            return null;
        }
        /// <summary>
        /// Read-only reference, but the returned list itself can still be changed by callers.
        /// </summary>
        public List<ComboItem> ComboList
        {
            get
            {
                return comboList;
            }
        }
    }
}

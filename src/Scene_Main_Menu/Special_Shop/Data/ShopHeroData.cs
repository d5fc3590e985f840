/*
 * Defines a single-hero shop entry that, on purchase, builds the hero from its id, star, level and
 * skill levels, adds it to the player's heroes and shows the hero popup. ShopHeroData is the asset
 * holding these entries, with a lookup by hero id.
 */
namespace Scene_Main_Menu.Special_Shop.Data
{
    using Common.Utilities;
    using Database;
    using GameEvent;
    using GameEvent.Events;
    using GameEvent.Events.Reward;
    using global::Hero.Data;
    using System;
    using System.Collections.Generic;
    using UniRx;
    using UnityEngine;
    [Serializable]
    public class HeroItem : IShopItem
    {
        public HeroId id;
        public int heroLevel;
        public int heroStar;
        /// <summary>
        /// Passed as the skill levels when the hero is built from the database.
        /// </summary>
        public List<int> skillLevel;

        public void OnPurchaseCompleted()
        {
            var hero = DatabaseManager.Instance.HeroDatabaseManager.GetHero(id, heroStar, heroLevel, skillLevel: skillLevel);
            Common.Utilities.Singleton<global::Hero.Manager.HeroManager>.Instance.AddHero(hero);
            GameEvent.EventDispatcherPortal.Dispatch(new ShowPopupHero(hero.HeroId, hero.HeroStar, hero.HeroLevel));
        }
    }


    [CreateAssetMenu(fileName = "Hero Shop", menuName = "Hero Shop/Hero Shop")]
    public class ShopHeroData : ScriptableObject
    {
        [SerializeField]
        private List<HeroItem> heroItemList = new List<HeroItem>();

        public List<HeroItem> HeroItemList
        {
            get
            {
                return heroItemList;
            }
        }

        /// <summary>
        /// Returns the first entry with a matching hero id, or null when there is none.
        /// </summary>
        public HeroItem GetHeroItem(HeroId id)
        {
            for (var i = 0; i < heroItemList.Count; i++)
            {
                if (heroItemList[i].id == id) return heroItemList[i];
            }
            return null;
        }
    }
}

/*
 * Describes one day's new-player reward: a list of items plus an optional hero. OnClaimReward
 * first asks IsVail whether the inventory has room, then grants the items, announces the claim and
 * adds the hero if one is set. IsVail shows an inventory-full popup when it refuses.
 */
using Common.Utilities;
using Scene_Main_Menu.Special_Shop.Data;
using System.Collections.Generic;
using UniRx;
using UnityEngine;

namespace Assets.Scripts.NewPlayerReward
{
    [System.Serializable]
    public class HeroRewardData
    {
        /// <summary>
        /// HeroId.None here means the reward has no hero.
        /// </summary>
        [SerializeField]
        public global::Hero.Data.HeroId Id;

        [SerializeField]
        public int HeroLevel;

        [SerializeField]
        public int HeroStar;

        [SerializeField]
        public List<int> HeroSkillLevel;

    }

    [System.Serializable]
    public class NPItemRewardModel : IRewardItem
    {
        [SerializeField]
        protected List<ItemIdWithvalue> item;

        [SerializeField]
        protected HeroRewardData hero;

        public override string ToString()
        {
            return string.Format("Item: {0}, Hero: {1}",item, hero) ;
        }

        public List<ItemIdWithvalue> Item
        {
            get
            {
                return item;
            }

            set
            {
                item = value;
            }
        }

        public HeroRewardData Hero
        {
            get
            {
                return hero;
            }

            set
            {
                hero = value;
            }
        }

        public virtual void OnClaimReward()
        {
            if (IsVail())
            {
                global::Common.Utilities.Singleton<Managers.Inventory.InventoryManager>.Instance.AddItemList(item,true);
                // The claim message goes out after the items are added but before the hero is
                // added.
                MessageBroker.Default.Publish(new NPRewardClaimedEvent());
                // A null hero or HeroId.None grants items only.
                if (hero != null && hero.Id != global::Hero.Data.HeroId.None)
                {
                    global::Common.Utilities.Singleton<global::Hero.Manager.HeroManager>.Instance.AddHero(hero.Id, hero.HeroStar, hero.HeroLevel, hero.HeroSkillLevel,true);
                }
            }
        }

        public virtual bool IsVail()
        {
            var inventory = global::Common.Utilities.Singleton<Managers.Inventory.InventoryManager>.Instance;

            int itemCount = 0;
            // Only entries the inventory reports through IsItem count toward the space check.
            for (int i=0;i<item.Count;i++)
            {
                if (inventory.IsItem(item[i].ItemId))
                {
                    itemCount++;
                }
            }
            // A full inventory publishes the popup and returns false, so nothing is granted.
            var isfull = inventory.IsInventoryFull(itemCount, true);
            if (isfull)
            {
                MessageBroker.Default.Publish(new global::GameEvent.Events.Popup.OpenMessagePopupEvent(GameSettingManager.GetString("TextInventoryFull")));
            }

            return !isfull;
        }
    } 
}

/*
 * Builds the subscription package list in code, replacing whatever the asset held. InitData
 * creates four packages, seven- and thirty-day versions for two item ids, each with one reward
 * entry per day. Day 0 carries a larger amount and every later day the same smaller one. All
 * packages use sale value 50. The list is stored as 7-day gem, 7-day gold, 30-day gem, 30-day
 * gold, not in the order the packages are built.
 */
using System.Collections.Generic;
using Scene_Main_Menu.Special_Shop.Data;
using Subscription.Logic;
using Subscription.Models;
using UnityEngine;

namespace Subscription.Datas
{
    [CreateAssetMenu]
    public class SubscriptionDatabase : ScriptableObject
    {
        [SerializeField] private List<SubscriptionPackage> subPackData;

        public List<SubscriptionPackage> SubPackData
        {
            get => subPackData;
            set => subPackData = value;
        }

        public void InitData()
        {
            // The seven-day gem pack totals 600 + 6 × 400 = 3000 of item 196.
            int item7Value = 600;
            int valueOther = 400;
            
            subPackData = new List<SubscriptionPackage>();
            
            SubscriptionPackage pack7d = new SubscriptionPackage();
            pack7d.Type = SubscriptionType.GemSubscription7;
            pack7d.PackageName = "Sub7Name";
            pack7d.SaleValue = 50;
            // The capacity argument only presizes the list; the entries are still added below.
            pack7d.Data = new List<SubscriptionItem>(7);
            
            // Entry Id is the day index, running 0 to 6 here and 0 to 29 for thirty-day packs.
            pack7d.Data.Add(new SubscriptionItem()
            {
                Id = 0,
                Item = new ItemIdWithvalue() {ItemId = 196, ItemValue = item7Value},
                Type = SubscriptionType.GemSubscription7
            });
            for (int i = 1; i < 7; i++)
            {
                pack7d.Data.Add(new SubscriptionItem()
                {
                    Id = i,
                    Item = new ItemIdWithvalue() {ItemId = 196, ItemValue = valueOther},
                    Type = SubscriptionType.GemSubscription7
                });
            }
            
            // These reassigned values also feed both gold packs below. The thirty-day gem pack
            // totals 1500 + 29 × 500 = 16000, and the seven-day gold pack gets 1500 then 500 per
            // day, totaling 4500.
            item7Value = 1500;
            valueOther = 500;
            
            SubscriptionPackage pack30d = new SubscriptionPackage();
            pack30d.Type = SubscriptionType.GemSubscription30;
            pack30d.PackageName = "Sub30Name";
            pack30d.SaleValue = 50;
            pack30d.Data = new List<SubscriptionItem>(30);
            
            pack30d.Data.Add(new SubscriptionItem()
            {
                Id = 0,
                Item = new ItemIdWithvalue() {ItemId = 196, ItemValue = item7Value},
                Type = SubscriptionType.GemSubscription30
            });
            for (int i = 1; i < 30; i++)
            {
                pack30d.Data.Add(new SubscriptionItem()
                {
                    Id = i,
                    Item = new ItemIdWithvalue() {ItemId = 196, ItemValue = valueOther},
                    Type = SubscriptionType.GemSubscription30
                });
            }
            
                        
            SubscriptionPackage pack7dGold = new SubscriptionPackage();
            pack7dGold.Type = SubscriptionType.GoldSubscription7;
            // Both seven-day packages share the PackageName Sub7Name, and both thirty-day ones
            // share Sub30Name; they differ only in Type and item id.
            pack7dGold.PackageName = "Sub7Name";
            pack7dGold.SaleValue = 50;
            pack7dGold.Data = new List<SubscriptionItem>(7);
            
            pack7dGold.Data.Add(new SubscriptionItem()
            {
                Id = 0,
                Item = new ItemIdWithvalue() {ItemId = 195, ItemValue = item7Value},
                Type = SubscriptionType.GoldSubscription7
            });
            for (int i = 1; i < 7; i++)
            {
                pack7dGold.Data.Add(new SubscriptionItem()
                {
                    Id = i,
                    Item = new ItemIdWithvalue() {ItemId = 195, ItemValue = valueOther},
                    Type = SubscriptionType.GoldSubscription7
                });
            }
            
            SubscriptionPackage pack30dGold = new SubscriptionPackage();
            pack30dGold.Type = SubscriptionType.GoldSubscription30;
            pack30dGold.PackageName = "Sub30Name";
            pack30dGold.SaleValue = 50;
            pack30dGold.Data = new List<SubscriptionItem>(30);
            
            pack30dGold.Data.Add(new SubscriptionItem()
            {
                Id = 0,
                Item = new ItemIdWithvalue() {ItemId = 195, ItemValue = item7Value},
                Type = SubscriptionType.GoldSubscription30
            });
            for (int i = 1; i < 30; i++)
            {
                pack30dGold.Data.Add(new SubscriptionItem()
                {
                    Id = i,
                    Item = new ItemIdWithvalue() {ItemId = 195, ItemValue = valueOther},
                    Type = SubscriptionType.GoldSubscription30
                });
            }
            
            subPackData.Add(pack7d);
            subPackData.Add(pack7dGold);
            subPackData.Add(pack30d);
            subPackData.Add(pack30dGold);
        }
    }
}

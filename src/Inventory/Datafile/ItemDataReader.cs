/*
 * Loads item definitions from four CSV tables at construction and keeps them as typed lists:
 * normal items with attribute bonuses, fragments, hero exp items and hero upgrade items.
 * Common.Utilities.CSVReader.SplitCsvGrid returns each table as a grid indexed [column, row]. Each
 * loop starts at row 1 and skips rows whose first cell is null. Cells go through int.Parse and
 * float.Parse, so an empty or malformed numeric cell throws and stops the constructor.
 */
using System.Collections.Generic;
using Models.Inventory;
using UnityEngine;

namespace Inventory.Datafile
{
    public class ItemDataReader
    {
        /// <summary>
        /// Paths passed to SplitCsvGrid, one per table.
        /// </summary>
        private static string _itemDataPath = "Data/ItemData/ItemDB";
        private static string _fragmentDataPath = "Data/ItemData/FragmentDB";
        private static string _expItemDataPath = "Data/ItemData/ExpItemDB";

        private static string _upgradeHeroItemDataPath = "Data/ItemData/UpgradeHeroItem";
        
        private List<NormalItem> _itemList = new List<NormalItem>();
        private List<FragmentItem> _fragmentList=new List<FragmentItem>();
        private List<ExpItem> _expItemList = new List<ExpItem>();
        private List<Inventory.Models.UpgradeHeroItem> _upgradeItemList = new List<Inventory.Models.UpgradeHeroItem>();

        /// <summary>
        /// Parsing runs in the constructor, so every new instance reads all four tables again.
        /// </summary>
        public ItemDataReader()
        {
            ParseData();
        }

        /// <summary>
        /// Each list property returns the list instance itself, so callers that modify it change
        /// this reader's data.
        /// </summary>
        public List<NormalItem> ItemList
        {
            get => _itemList;
            set => _itemList = value;
        }

        public List<FragmentItem> FragmentList
        {
            get => _fragmentList;
            set => _fragmentList = value;
        }

        public List<ExpItem> ExpItemList
        {
            get => _expItemList;
            set => _expItemList = value;
        }

        public List<Inventory.Models.UpgradeHeroItem> UpgradeItemList
        {
            get => _upgradeItemList;
            set => _upgradeItemList = value;
        }

        private void ParseData()
        {
            string[,] itemTable = Common.Utilities.CSVReader.SplitCsvGrid(_itemDataPath);
            string[,] fragmentTable = Common.Utilities.CSVReader.SplitCsvGrid(_fragmentDataPath);
            string[,] expItemTable = Common.Utilities.CSVReader.SplitCsvGrid(_expItemDataPath);
            string[,] upgradeItemTable = Common.Utilities.CSVReader.SplitCsvGrid(_upgradeHeroItemDataPath);
            
            // GetUpperBound(1) is the last row index, so the loop covers rows 1 through maxRow
            // inclusive. A grid with 10 rows gives indices 1 to 9.
            var maxRow = itemTable.GetUpperBound(1);
            for (int i = 1; i <= maxRow; i++)
            {
                var tmpItem = new NormalItem();
                var heroAttribute = new Hero.Models.HeroAttribute();
                // Rows with a null id cell are skipped rather than parsed.
                if(itemTable[0,i]==null)continue;
                // Columns: 0 id, 1 name, 3 to 5 intelligence, agility and strength, 6 to 17 combat
                // stats, 18 sell price, 19 star and 20 the equipable flag. Column 2 is not read.
                tmpItem.ItemId = int.Parse(itemTable[0, i]);
                tmpItem.ItemName = itemTable[1, i];
                tmpItem.Type = Inventory.Models.ItemType.NormalItem;
                // float.Parse uses the current culture, so the decimal separator in the CSV must
                // match it.
                heroAttribute.HeroBaseAttribute.Intelligence =float.Parse(itemTable[3, i]);
                heroAttribute.HeroBaseAttribute.Agility =float.Parse(itemTable[4, i]);
                heroAttribute.HeroBaseAttribute.Strength = float.Parse(itemTable[5, i]);
                heroAttribute.Damage = int.Parse(itemTable[6, i]);
                heroAttribute.Health = int.Parse(itemTable[7, i]);
                heroAttribute.Armor = float.Parse(itemTable[8, i]);
                heroAttribute.AttackSpeed = float.Parse(itemTable[9, i]);
                heroAttribute.MoveventSpeed = int.Parse(itemTable[10, i]);
                heroAttribute.CritRate = float.Parse(itemTable[11, i]);
                heroAttribute.HealthRegen = int.Parse(itemTable[12, i]);
                heroAttribute.MagicResist = float.Parse(itemTable[13, i]);
                heroAttribute.DodgeRate = float.Parse(itemTable[14, i]);
                heroAttribute.CoolDownReduction = float.Parse(itemTable[15, i]);
                heroAttribute.CritDamage =float.Parse(itemTable[16, i]);
                heroAttribute.MagicDamage = float.Parse(itemTable[17, i]);
                tmpItem.Attributes = heroAttribute;
                tmpItem.SellPrice = int.Parse(itemTable[18, i]);
                tmpItem.ItemStar = int.Parse(itemTable[19, i]);
                // Only the exact text 1 marks an item as equipable. Any other value, including 1
                // with spaces, gives false.
                tmpItem.Equipable = (itemTable[20, i] == "1");
                _itemList.Add(tmpItem);
            }

            maxRow = fragmentTable.GetUpperBound(1);
            for (int i = 1; i <= maxRow; i++)
            {
                var tmpItem = new FragmentItem();
                if(fragmentTable[0,i]==null)continue;
                // Fragment columns: 0 id, 1 name, 2 ItemCraftedId, 3 CraftValue, 4 sell price and
                // 5 star.
                tmpItem.ItemId = int.Parse(fragmentTable[0, i]);
                tmpItem.ItemName = fragmentTable[1, i];
                tmpItem.ItemCraftedId = int.Parse(fragmentTable[2, i]);
                tmpItem.CraftValue = int.Parse(fragmentTable[3, i]);
                tmpItem.SellPrice = int.Parse(fragmentTable[4, i]);
                tmpItem.ItemStar = int.Parse((fragmentTable[5, i]));
                tmpItem.Type = Inventory.Models.ItemType.Fragment;
                _fragmentList.Add(tmpItem);
            }
            
            maxRow = expItemTable.GetUpperBound(1);
            for (int i = 1; i <= maxRow; i++)
            {
                var tmpItem = new ExpItem();
                if (expItemTable[0, i] == null) continue;
                // Exp item columns: 0 id, 1 name, 2 ExpValue, 3 sell price and 4 star. ExpValue is
                // what LevelUpHeroUi sums to preview a level-up.
                tmpItem.ItemId = int.Parse(expItemTable[0, i]);
                tmpItem.ItemName = expItemTable[1, i];
                tmpItem.ExpValue = int.Parse(expItemTable[2, i]);
                tmpItem.SellPrice = int.Parse(expItemTable[3, i]);
                tmpItem.ItemStar = int.Parse(expItemTable[4, i]);
                tmpItem.Type = Inventory.Models.ItemType.HeroExpItem;
                _expItemList.Add(tmpItem);
            }
            
            maxRow = upgradeItemTable.GetUpperBound(1);
            for (int i = 1; i <= maxRow; i++)
            {
                // Upgrade items read only id, name, sell price and star from columns 0 to 3, and
                // no Type is set here.
                if (upgradeItemTable[0, i] == null) continue;
                var tmpItem = new Inventory.Models.UpgradeHeroItem();
                tmpItem.ItemId = int.Parse(upgradeItemTable[0, i]);
                tmpItem.ItemName = upgradeItemTable[1, i];
                tmpItem.SellPrice = int.Parse(upgradeItemTable[2, i]);
                tmpItem.ItemStar = int.Parse(upgradeItemTable[3, i]);
                _upgradeItemList.Add(tmpItem);
            }
        }
    }
}

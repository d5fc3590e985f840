/*
 * Holds item data and sprite lookups in a ScriptableObject asset that can be created from the
 * Inventory menu. CreateItemVisual fills the border arrays and three ItemVisual lists from sprites
 * under Resources, using each sprite's name as its item id. InitDataFromCSV takes the normal, exp
 * and fragment lists from an ItemDataReader. It then rebuilds the fragment list from the normal
 * items, so normal items must be loaded first. ResetData and the remove methods clear or edit the
 * lists in place.
 */
using DradaNo.Base;
using Inventory.Datafile;
using Inventory.Models;
using Models.Inventory;
using System.Collections.Generic;
using UnityEngine;
using Arena_System.Data;

namespace Inventory.ItemCategoryScripts
{
    [CreateAssetMenu(fileName = "Item Visuals", menuName = "Inventory/Item Visuals")]
    public class ItemVisualCategory : ScriptableObject
    {
        #region Purchase Section DradaNo.Base

        [SerializeField] public List<BaseEventItem> EventItems;

        #endregion



        #region Purchase Section ArenaBuffVisual

        [SerializeField] public List<ArenaBuffItem> ArenaBuffItems;

        #endregion





        #region Purchase Section Icon Event
        [SerializeField]
        public List<ItemVisual> IconBuffVisuals;
        #endregion

        [SerializeField]
        public Sprite HeroFragmentSprite;

        [SerializeField] public List<NormalItem> NormalItemList = new List<NormalItem>();
        [SerializeField] public List<ExpItem> ExpItemList = new List<ExpItem>();
        [SerializeField] public List<FragmentItem> FragmentList = new List<FragmentItem>();
        [SerializeField] public List<HeroFragmentItem> HeroFragmentList = new List<HeroFragmentItem>();

        [SerializeField] public List<ItemVisual> ItemVisualList = new List<ItemVisual>();
        [SerializeField] public List<ItemVisual> ExpItemVisualList = new List<ItemVisual>();
        [SerializeField] public List<ItemVisual> HeroFragmentItemVisualList = new List<ItemVisual>();
        /// <summary>
        /// The size of 6 only holds until CreateItemVisual runs, which replaces both arrays with
        /// however many sprites the border folders contain.
        /// </summary>
        [SerializeField] public Sprite[] ItemBorderSprites = new Sprite[6];
        [SerializeField] public Sprite[] ItemFragmentBorderSprites = new Sprite[6];

        public void CreateItemVisual()
        {
            
            // Each sprite name must parse as an int, because int.Parse throws a FormatException
            // for a name like "sword". That exception stops the loops partway, leaving the lists
            // partly filled.
            var itemIconList = Resources.LoadAll<Sprite>("Data/ItemData/ItemSprite");
            var expItemIconList = Resources.LoadAll<Sprite>("Data/ItemData/ExpItemSprite");
            var heroFragementItemIconList = Resources.LoadAll<Sprite>("Data/ItemData/HeroFragement");

            var itemBorderList = Resources.LoadAll<Sprite>("Data/ItemData/Borders");
            var itemFragmentBorderList = Resources.LoadAll<Sprite>("Data/ItemData/FragmentPlatform");
            // The border arrays are assigned before the visual lists are recreated, so a later
            // parse failure still leaves the new borders in place.
            ItemBorderSprites = itemBorderList;
            ItemFragmentBorderSprites = itemFragmentBorderList;

            // New lists are created so that calling this again replaces entries instead of
            // appending duplicates.
            ItemVisualList = new List<ItemVisual>();
            ExpItemVisualList = new List<ItemVisual>();
            HeroFragmentItemVisualList = new List<ItemVisual>();

            ItemVisual temp;
            int currentId;

            for (var i = 0; i < itemIconList.Length; i++)
            {
                currentId = int.Parse(itemIconList[i].name);

                temp = new ItemVisual();
                temp.ItemId = currentId;
                temp.Icon = (itemIconList[i]);

                ItemVisualList.Add(temp);
            }

            for (var i = 0; i < expItemIconList.Length; i++)
            {
                currentId = int.Parse(expItemIconList[i].name);

                temp = new ItemVisual();
                temp.ItemId = currentId;
                temp.Icon = (expItemIconList[i]);

                ExpItemVisualList.Add(temp);
            }

            for (var i = 0; i < heroFragementItemIconList.Length; i++)
            {
                currentId = int.Parse(heroFragementItemIconList[i].name);

                temp = new ItemVisual();
                temp.ItemId = currentId;
                temp.Icon = (heroFragementItemIconList[i]);

                HeroFragmentItemVisualList.Add(temp);
            }
        }




        public void InitDataFromCSV()
        {

            var csvReader = new ItemDataReader();

            // The reader's FragmentList is overwritten straight away by CreateFragmentItem, so the
            // fragments actually kept come from NormalItemList.
            NormalItemList = csvReader.ItemList;
            ExpItemList = csvReader.ExpItemList;
            FragmentList = csvReader.FragmentList;

            CreateFragmentItem();
        }

        public void CreateFragmentItem()
        {
            // Makes one fragment for each normal item, built from scratch each call.
            FragmentList = new List<FragmentItem>();
            FragmentItem fragmentItem;
            NormalItem normalItem;
            for (int i = 0; i < NormalItemList.Count; i++)
            {
                normalItem = NormalItemList[i];
                fragmentItem = new FragmentItem();
                // For example, normal item 12 with a sell price of 90 gives fragment 5012, worth
                // 30, that crafts back into item 12.
                fragmentItem.ItemId = 5000 + normalItem.ItemId;
                fragmentItem.CraftCost = 10000;
                fragmentItem.SellPrice = normalItem.SellPrice / 3;

                fragmentItem.ItemCraftedId = normalItem.ItemId;

                fragmentItem.Equipable = false;
                FragmentList.Add(fragmentItem);
            }
        }

        /// <summary>
        /// Leaves HeroFragmentList, HeroFragmentItemVisualList and the border sprite arrays as they
        /// are.
        /// </summary>
        public void ResetData()
        {
            NormalItemList = new List<NormalItem>();
            ExpItemList = new List<ExpItem>();
            FragmentList = new List<FragmentItem>();

            ItemVisualList = new List<ItemVisual>();
            ExpItemVisualList = new List<ItemVisual>();
        }

        /// <summary>
        /// RemoveAt throws ArgumentOutOfRangeException if the index is negative or not below Count.
        /// </summary>
        public void RemoveNormalItem(int index)
        {
            NormalItemList.RemoveAt(index);
        }

        public void RemoveExpItem(int index)
        {
            ExpItemList.RemoveAt(index);
        }
    }
}

/*
 * Holds a weighted reward table as a Unity ScriptableObject asset and draws single rewards from
 * it. InitDataBase fills the serialized tier list in code with eleven tiers, replacing any stored
 * list, and the tier Rates split the 0 to 1 range between them. The order of tiers in the list
 * decides which slice of that range each tier owns. GetRandomReward draws in two stages: a walk
 * over the cumulative tier Rates using Random.value picks a tier, then that tier's GetRandomItem
 * picks an entry whose GetValue supplies the amount. TestDrop repeats that draw many times and
 * logs a count per ItemId, and both methods need the list to be filled first, either by
 * InitDataBase or by data saved in the asset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Scene_Main_Menu.Special_Shop.Data;
using UnityEngine;
using Random = UnityEngine.Random;

namespace DradaNo.Base.Data
{
    /// <summary>
    /// Adds an entry under Unity's Assets &gt; Create menu, so the database can be made as an asset
    /// with the default file name CristmasBoxRewardDatabase. Tier data saved in such an asset is
    /// what GetRandomReward reads, unless InitDataBase later overwrites it.
    /// </summary>
    [CreateAssetMenu(fileName = "CristmasBoxRewardDatabase", menuName = "Game Events/Cristmas Box Reward Database")]
    public class CristmasBoxRewardDatabase : ScriptableObject
    {
        /// <summary>
        /// Ordered list of tiers. Each tier's Rate is a share of the 0 to 1 range, used up in list
        /// order by GetRandomReward, and its ItemList holds the entries drawn within that tier.
        /// Because the field is serialized, contents edited in the inspector stay with the asset
        /// until InitDataBase replaces the list.
        /// </summary>
        [SerializeField] private List<ItemListWithRate> itemListWithRates;

        /// <summary>
        /// Returns the stored list instance itself, not a copy, so a caller that adds, removes or
        /// reorders tiers through it changes what every later draw and TestDrop see.
        /// </summary>
        public List<ItemListWithRate> RewardData
        {
            get { return itemListWithRates;  }
        }
        /// <summary>
        /// Rebuilds the whole table in code. In final list order the eleven tier Rates are 0.25,
        /// 0.25, 0.20, 0.08, 0.01, 0.05, 0.01, 0.05, 0.02, 0.02 and 0.06, which add up to 1.00 in
        /// exact arithmetic. The shared local rate is reassigned partway through (1/36, then 1/24,
        /// 0.125 and 1/3), so each block's entries take whatever value rate holds when that block
        /// runs. Moving a block across a reassignment therefore changes its entry rates.
        /// </summary>
        public void InitDataBase()
        {
            // Assigns a fresh list instead of clearing the old one. Any tiers stored on the asset
            // are dropped, a second call does not duplicate tiers, and a caller that kept the
            // earlier RewardData reference still holds the old list.
            itemListWithRates = new List<ItemListWithRate>();
            // normal (T2) 
            float rate = (float)1 / (float)36;
            {
                // Each block builds one tier inside its own braces, so the local name item can be
                // reused. The shared rate declared just above is 1/36 only because of the float
                // casts, since integer 1/36 would be 0. The T2, T3 and T4 blocks all read that
                // same value.
                ItemListWithRate item = new ItemListWithRate();
                // This tier is added first, so it owns the slice from 0 to 0.25 of the cumulative
                // walk. Any Random.value at or below 0.25 lands here, including an exact 0.
                item.Rate = 25f / 100;
                // Every tier gets its own new entry list, so tiers never share entries and editing
                // one tier's list leaves the others unchanged.
                item.ItemList = new List<RewardWithRandomValueAndHasCustomRate>();
                // MinValue and MaxValue of 1 leave a single possible amount for each entry in this
                // tier. The block has 36 entries, each carrying 1/36, so the entry rates here
                // total 1.
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 1, MinValue = 1,MaxValue = 1, Rate = rate});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 4,MinValue = 1, MaxValue = 1, Rate = rate});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 13,MinValue = 1, MaxValue = 1,  Rate = rate});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 14, MinValue = 1, MaxValue = 1, Rate = rate});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 15,MinValue = 1, MaxValue = 1, Rate = rate});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 17, MinValue = 1, MaxValue = 1, Rate = rate});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 18, MinValue = 1, MaxValue = 1, Rate = rate});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 21, MinValue = 1, MaxValue = 1, Rate = rate});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 24,  MinValue = 1, MaxValue = 1, Rate = rate});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 28,  MinValue = 1, MaxValue = 1, Rate = rate});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 36,  MinValue = 1, MaxValue = 1, Rate = rate});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 40,  MinValue = 1, MaxValue = 1, Rate = rate});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 41,  MinValue = 1, MaxValue = 1, Rate = rate});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 43,  MinValue = 1, MaxValue = 1, Rate = rate});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 45,  MinValue = 1, MaxValue = 1, Rate = rate});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 48,  MinValue = 1, MaxValue = 1, Rate = rate});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 49,  MinValue = 1, MaxValue = 1, Rate = rate});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 51,  MinValue = 1, MaxValue = 1, Rate = rate});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 55,  MinValue = 1, MaxValue = 1, Rate = rate});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 59, MinValue = 1, MaxValue = 1, Rate = rate});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 62,  MinValue = 1, MaxValue = 1, Rate = rate});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 63,  MinValue = 1, MaxValue = 1, Rate = rate});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 65,  MinValue = 1, MaxValue = 1, Rate = rate});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 69, MinValue = 1, MaxValue = 1, Rate = rate});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 70, MinValue = 1, MaxValue = 1, Rate = rate});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 73, MinValue = 1, MaxValue = 1, Rate = rate});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 77,  MinValue = 1, MaxValue = 1, Rate = rate});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 82,  MinValue = 1, MaxValue = 1, Rate = rate});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 91,  MinValue = 1, MaxValue = 1, Rate = rate});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 98,  MinValue = 1, MaxValue = 1, Rate = rate});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 99,  MinValue = 1, MaxValue = 1, Rate = rate});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 118,  MinValue = 1, MaxValue = 1, Rate = rate});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 131,  MinValue = 1, MaxValue = 1, Rate = rate});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 139, MinValue = 1, MaxValue = 1, Rate = rate});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 141,  MinValue = 1, MaxValue = 1, Rate = rate});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 143, MinValue = 1, MaxValue = 1, Rate = rate});
                itemListWithRates.Add(item);
            }
            
            // T3
            {
                // Built and added second, so the cumulative total reaches 0.50 after it. Draws in
                // the range above 0.25 up to 0.50 pick this tier.
                ItemListWithRate item = new ItemListWithRate();
                item.Rate = 25f / 100;
                item.ItemList = new List<RewardWithRandomValueAndHasCustomRate>();
                // Entries reuse rate, which is still 1/36 at this point because nothing has
                // reassigned it since its declaration.
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 2,  MinValue = 1,MaxValue = 1, Rate = rate});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 6, MinValue = 1,MaxValue = 1, Rate = rate});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 7, MinValue = 1, MaxValue = 1,Rate = rate});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 8, MinValue = 1,MaxValue = 1, Rate = rate});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 9,MinValue = 1, MaxValue = 1, Rate = rate});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 10, MinValue = 1,MaxValue = 1, Rate = rate});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 12,MinValue = 1, MaxValue = 1, Rate = rate});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 22, MinValue = 1,MaxValue = 1, Rate = rate});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 23, MinValue = 1,MaxValue = 1, Rate = rate});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 26, MinValue = 1,MaxValue = 1, Rate = rate});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 31,MinValue = 1, MaxValue = 1, Rate = rate});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 32, MinValue = 1,MaxValue = 1, Rate = rate});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 35,MinValue = 1,MaxValue = 1, Rate = rate});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 37,MinValue = 1, MaxValue = 1, Rate = rate});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 39, MinValue = 1,MaxValue = 1,Rate = rate});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 44, MinValue = 1,MaxValue = 1, Rate = rate});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 46,MinValue = 1, MaxValue = 1, Rate = rate});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 47, MinValue = 1,MaxValue = 1,Rate = rate});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 54, MinValue = 1, MaxValue = 1, Rate = rate});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 72, MinValue = 1,MaxValue = 1,Rate = rate});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 78, MinValue = 1,MaxValue = 1, Rate = rate});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 83, MinValue = 1,MaxValue = 1, Rate = rate});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 86, MinValue = 1,MaxValue = 1,Rate = rate});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 95, MinValue = 1,MaxValue = 1, Rate = rate});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 104,MinValue = 1, MaxValue = 1, Rate = rate});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 124,  MinValue = 1,MaxValue = 1,Rate = rate});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 128, MinValue = 1,MaxValue = 1, Rate = rate});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 137,MinValue = 1, MaxValue = 1, Rate = rate});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 138,  MinValue = 1,MaxValue = 1, Rate = rate});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 142, MinValue = 1,MaxValue = 1, Rate = rate});
                itemListWithRates.Add(item);
            }
            
            // T4
            {
                // Added third, so this tier covers the range above 0.50 up to 0.70 of the walk.
                ItemListWithRate item = new ItemListWithRate();
                // 20f / 100f gives the float nearest to 0.2, which is not exact in binary. The
                // running sum in GetRandomReward can therefore sit a hair off the decimal
                // boundaries from here on.
                item.Rate = 20f / 100f;
                item.ItemList = new List<RewardWithRandomValueAndHasCustomRate>();
                // Entries again reuse rate at 1/36. Rate is first changed in the T6 block.
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 3, MinValue = 1,MaxValue = 1, Rate = rate});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 5,MinValue = 1, MaxValue = 1, Rate = rate});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 11,MinValue = 1, MaxValue = 1,  Rate = rate});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 16, MinValue = 1, MaxValue = 1, Rate = rate});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 33,MinValue = 1, MaxValue = 1, Rate = rate});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 38, MinValue = 1, MaxValue = 1, Rate = rate});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 56, MinValue = 1, MaxValue = 1, Rate = rate});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 57, MinValue = 1, MaxValue = 1, Rate = rate});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 67,  MinValue = 1, MaxValue = 1, Rate = rate});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 75, MinValue = 1, MaxValue = 1, Rate = rate});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 79, MinValue = 1, MaxValue = 1, Rate = rate});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 81, MinValue = 1, MaxValue = 1, Rate = rate});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 90,MinValue = 1, MaxValue = 1, Rate = rate});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 92, MinValue = 1, MaxValue = 1, Rate = rate});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 94, MinValue = 1, MaxValue = 1, Rate = rate});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 100, MinValue = 1, MaxValue = 1, Rate = rate});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 106,MinValue = 1, MaxValue = 1, Rate = rate});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 109,MinValue = 1, MaxValue = 1, Rate = rate});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 110,MinValue = 1, MaxValue = 1,  Rate = rate});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 111,MinValue = 1, MaxValue = 1, Rate = rate});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 112,MinValue = 1, MaxValue = 1, Rate = rate});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 113,MinValue = 1, MaxValue = 1, Rate = rate});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 114,MinValue = 1, MaxValue = 1, Rate = rate});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 115,MinValue = 1, MaxValue = 1,  Rate = rate});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 121, MinValue = 1, MaxValue = 1, Rate = rate});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 122, MinValue = 1, MaxValue = 1, Rate = rate});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 123, MinValue = 1, MaxValue = 1, Rate = rate});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 125, MinValue = 1, MaxValue = 1, Rate = rate});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 130,MinValue = 1, MaxValue = 1, Rate = rate});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 132, MinValue = 1, MaxValue = 1, Rate = rate});
                itemListWithRates.Add(item);
            }
            
            // T5
            {
                // Uses a separate local, rate1, for its entries. As a result, the shared rate
                // keeps 1/36 until the T6 block reassigns it.
                ItemListWithRate item = new ItemListWithRate();
                // Rounds 1/50 to four decimal places: 0.02 times 10000 is 200, Mathf.Round keeps
                // 200, and 200 divided by 10000 gives 0.02. The 50 entries below at 0.02 each
                // total 1.
                float rate1 = Mathf.Round((float)(1f / (36f + 14f)) * 10000f) / 10000f;
                // Covers the range above 0.70 up to 0.78 of the cumulative walk.
                item.Rate = 8f / 100f;
                item.ItemList = new List<RewardWithRandomValueAndHasCustomRate>();
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 0,MinValue = 1, MaxValue = 1,  Rate = rate1});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 30,MinValue = 1, MaxValue = 1, Rate = rate1});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 80,MinValue = 1, MaxValue = 1, Rate = rate1});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 84, MinValue = 1, MaxValue = 1, Rate = rate1});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 87,MinValue = 1, MaxValue = 1, Rate = rate1});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 93,MinValue = 1, MaxValue = 1, Rate = rate1});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 96, MinValue = 1, MaxValue = 1, Rate = rate1});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 97,MinValue = 1, MaxValue = 1, Rate = rate1});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 101, MinValue = 1, MaxValue = 1, Rate = rate1});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 102, MinValue = 1, MaxValue = 1, Rate = rate1});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 103, MinValue = 1, MaxValue = 1, Rate = rate1});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 116,MinValue = 1, MaxValue = 1, Rate = rate1});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 117,MinValue = 1, MaxValue = 1,  Rate = rate1});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 119, MinValue = 1, MaxValue = 1, Rate = rate1});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 126,MinValue = 1, MaxValue = 1, Rate = rate1});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 127,MinValue = 1, MaxValue = 1, Rate = rate1});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 129,MinValue = 1, MaxValue = 1, Rate = rate1});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 133,MinValue = 1, MaxValue = 1, Rate = rate1});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 134,MinValue = 1, MaxValue = 1, Rate = rate1});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 135,MinValue = 1, MaxValue = 1, Rate = rate1});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 136,MinValue = 1, MaxValue = 1, Rate = rate1});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 165,MinValue = 1, MaxValue = 1,  Rate = rate1});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 166, MinValue = 1, MaxValue = 1, Rate = rate1});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 167, MinValue = 1, MaxValue = 1, Rate = rate1});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 168, MinValue = 1, MaxValue = 1, Rate = rate1});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 169, MinValue = 1, MaxValue = 1,  Rate = rate1});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 170, MinValue = 1, MaxValue = 1, Rate = rate1});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 171,MinValue = 1, MaxValue = 1, Rate = rate1});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 172, MinValue = 1, MaxValue = 1, Rate = rate1});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 173,MinValue = 1, MaxValue = 1, Rate = rate1});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 174, MinValue = 1, MaxValue = 1,  Rate = rate1});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 175,MinValue = 1, MaxValue = 1, Rate = rate1});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 176,MinValue = 1, MaxValue = 1,  Rate = rate1});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 177,MinValue = 1, MaxValue = 1,  Rate = rate1});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 178, MinValue = 1, MaxValue = 1, Rate = rate1});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 179, MinValue = 1, MaxValue = 1, Rate = rate1});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 180, MinValue = 1, MaxValue = 1,  Rate = rate1});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 181, MinValue = 1, MaxValue = 1, Rate = rate1});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 182, MinValue = 1, MaxValue = 1,  Rate = rate1});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 183,MinValue = 1, MaxValue = 1, Rate = rate1});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 184, MinValue = 1, MaxValue = 1, Rate = rate1});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 185,MinValue = 1, MaxValue = 1, Rate = rate1});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 186, MinValue = 1, MaxValue = 1, Rate = rate1});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 187, MinValue = 1, MaxValue = 1,  Rate = rate1});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 188,MinValue = 1, MaxValue = 1, Rate = rate1});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 189,MinValue = 1, MaxValue = 1, Rate = rate1});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 201,MinValue = 1, MaxValue = 1, Rate = rate1});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 202, MinValue = 1, MaxValue = 1, Rate = rate1});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 203, MinValue = 1, MaxValue = 1, Rate = rate1});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 204,  MinValue = 1, MaxValue = 1,Rate = rate1});
                itemListWithRates.Add(item);
            }
            
            // T6
            {
                ItemListWithRate item = new ItemListWithRate();
                // This reassignment of the shared rate applies to every later block that reads
                // rate until the next reassignment. The block has 24 entries, so 1/24 each totals
                // 1.
                rate = 1f / 24f;
                // Only 1% of draws land here, the range above 0.78 up to 0.79.
                item.Rate = 1f / 100f;
                item.ItemList = new List<RewardWithRandomValueAndHasCustomRate>();
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 107, MinValue = 1, MaxValue = 1, Rate = rate});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 120,  MinValue = 1, MaxValue = 1,Rate = rate});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 140,  MinValue = 1, MaxValue = 1,Rate = rate});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 144,  MinValue = 1, MaxValue = 1,Rate = rate});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 145,  MinValue = 1, MaxValue = 1,Rate = rate});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 146,  MinValue = 1, MaxValue = 1,Rate = rate});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId =147,  MinValue = 1, MaxValue = 1,Rate = rate});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 148,  MinValue = 1, MaxValue = 1,Rate = rate});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 149,  MinValue = 1, MaxValue = 1,Rate = rate});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 150,  MinValue = 1, MaxValue = 1,Rate = rate});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 151, MinValue = 1, MaxValue = 1, Rate = rate});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 152,  MinValue = 1, MaxValue = 1,Rate = rate});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId =153,  MinValue = 1, MaxValue = 1,Rate = rate});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 154, MinValue = 1, MaxValue = 1, Rate = rate});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 155,  MinValue = 1, MaxValue = 1, Rate = rate});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 156,  MinValue = 1, MaxValue = 1,Rate = rate});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 157, MinValue = 1, MaxValue = 1, Rate = rate});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 158, MinValue = 1, MaxValue = 1, Rate = rate});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 159, MinValue = 1, MaxValue = 1, Rate = rate});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 160,  MinValue = 1, MaxValue = 1,Rate = rate});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 161,  MinValue = 1, MaxValue = 1,Rate = rate});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 162,  MinValue = 1, MaxValue = 1,Rate = rate});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId =163,MinValue = 1, MaxValue = 1,  Rate = rate});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 164,  MinValue = 1, MaxValue = 1, Rate = rate});
                itemListWithRates.Add(item);
            }
            
            // T7
            ItemListWithRate itemT7;
            {
                // This tier is built here but only kept in itemT7, not appended. Its place in the
                // list, and so its slice of the walk, is set by the Add after the T9 block.
                ItemListWithRate item = new ItemListWithRate();
                // Uses the same four-decimal rounding as rate1: 0.125 times 10000 is 1250, already
                // whole, so rate becomes exactly 0.125. The eight entries below then total 1.
                rate = Mathf.Round((float)(1f / 8f) * 10000f) / 10000f;
                item.Rate = 0.05f;
                item.ItemList = new List<RewardWithRandomValueAndHasCustomRate>();
                // These entries give GetValue a range from 3 to 10, unlike the fixed 1 used by the
                // tiers above.
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 501, MinValue = 3, MaxValue = 10, Rate = rate});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 502,  MinValue = 3, MaxValue = 10, Rate = rate});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 503,  MinValue = 3, MaxValue = 10,Rate = rate});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 504,  MinValue = 3, MaxValue = 10,Rate = rate});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 505, MinValue = 3, MaxValue = 10, Rate = rate});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 506, MinValue = 3, MaxValue = 10, Rate = rate});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId =507,  MinValue = 3, MaxValue = 10,Rate = rate});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 508,MinValue = 3, MaxValue = 10, Rate = rate});
                // Only the reference is stored. If the later Add were removed, this tier would
                // never be drawn.
                itemT7 = item;
            }
            
            // T8
            {
                // This is the first tier appended after T6, so it covers the range above 0.79 up
                // to 0.84.
                ItemListWithRate item = new ItemListWithRate();
                item.Rate = 5f / 100f;
                item.ItemList = new List<RewardWithRandomValueAndHasCustomRate>();
                // All four entries share one ItemId and differ only in amount range and rate
                // (0.50, 0.30, 0.15 and 0.05, totalling 1). The entry the tier returns decides the
                // range rather than the item, and TestDrop counts all four under a single key.
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 195, MinValue = 300, MaxValue = 1000, Rate = 50f / 100f});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 195,  MinValue = 3000, MaxValue = 10000, Rate = 30f / 100f});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 195,  MinValue = 20000, MaxValue = 50000, Rate = 15f / 100f});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 195,  MinValue = 50000, MaxValue = 100000, Rate = 5f / 100f});
                itemListWithRates.Add(item);
            }
            
            // T9
            {
                // Appended after T8, so this tier covers the range above 0.84 up to 0.85.
                ItemListWithRate item = new ItemListWithRate();
                item.Rate = 1f / 100f;
                item.ItemList = new List<RewardWithRandomValueAndHasCustomRate>();
                // Entry rates are 0.60, 0.25, 0.10 and 0.05, totalling 1. Every entry shares one
                // ItemId, so only the amount range differs between them.
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 196, MinValue = 1, MaxValue = 5, Rate = 60f / 100f});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 196,  MinValue = 5, MaxValue = 10, Rate = 25f / 100f});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 196,  MinValue = 10, MaxValue = 25, Rate = 10f / 100f});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 196,  MinValue = 30, MaxValue = 50, Rate = 5f / 100f});
                itemListWithRates.Add(item);
            }
            // Appending T7 here, rather than where it was built, places its 0.05 slice between
            // 0.85 and 0.90, after T9 and before T10. Moving this line shifts the boundaries of
            // every tier after its new position, but not the width of any tier.
            itemListWithRates.Add(itemT7);
            
            // T10
            {
                // Covers the range above 0.90 up to 0.92 of the walk.
                ItemListWithRate item = new ItemListWithRate();
                item.Rate = 2f / 100f;
                item.ItemList = new List<RewardWithRandomValueAndHasCustomRate>();
                // Per-entry rates are read only by the tier's own GetRandomItem. GetRandomReward
                // looks at the tier Rate alone.
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 197, MinValue = 2, MaxValue = 10, Rate = 80f / 100f});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 197,  MinValue = 10, MaxValue = 30, Rate = 15f / 100f});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 197,  MinValue = 30, MaxValue = 50, Rate = 50f / 100f});
                itemListWithRates.Add(item);
            }
            
            // T11
            {
                // Covers the range above 0.92 up to 0.94. It uses the same entry layout as T10,
                // with a different ItemId.
                ItemListWithRate item = new ItemListWithRate();
                item.Rate = 2f / 100f;
                item.ItemList = new List<RewardWithRandomValueAndHasCustomRate>();
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 198, MinValue = 2, MaxValue = 10, Rate = 80f / 100f});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 198,  MinValue = 10, MaxValue = 30, Rate = 15f / 100f});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 198,  MinValue = 30, MaxValue = 50, Rate = 50f / 100f});
                itemListWithRates.Add(item);
            }
            
            // T12
            {
                ItemListWithRate item = new ItemListWithRate();
                // Last reassignment of the shared rate, giving the three entries below 1/3 each.
                rate = 1f / 3f;
                // Final slice, above 0.94 up to 1.00. With this tier the exact-arithmetic total of
                // all Rates reaches 1.00.
                item.Rate = 6f / 100f;
                item.ItemList = new List<RewardWithRandomValueAndHasCustomRate>();
                // The three entries share one rate but have different ItemIds and different amount
                // ranges: 1 to 3, 1 to 5 and 1 to 15.
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 215, MinValue = 1, MaxValue = 3, Rate = rate});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 6011,  MinValue = 1, MaxValue = 5, Rate = rate});
                item.ItemList.Add(new RewardWithRandomValueAndHasCustomRate() { ItemId = 214,  MinValue = 1, MaxValue = 15, Rate = rate});
                itemListWithRates.Add(item);
            }
            
        }
        /// <summary> 
        /// return random item base on rate
        /// </summary>
        public ItemIdWithvalue GetRandomReward()
        {
           // Unity's Random.value can return both 0 and 1. The walk below therefore has to reach 1
           // or fall through to the fallback.
           float randomValue = Random.value;
            // Running sum of tier Rates in list order; a tier wins when this sum first reaches the
            // drawn value. For example, a draw of 0.80 passes 0.25, 0.50, 0.70, 0.78 and 0.79,
            // then stops at 0.84 and picks the T8 tier.
            float rateStack = 0;
            foreach (var items in RewardData)
            {
                 rateStack += items.Rate;
                 // Because the test is >=, a value exactly on a boundary goes to the lower tier. A
                 // drawn 0 always takes the first tier.
                 if (rateStack >= randomValue)
                 {
                     // Second stage: the chosen tier's GetRandomItem picks the entry.
                     var item = items.GetRandomItem();
                     // GetValue is called once, so the amount is fixed at draw time and stored in
                     // the result together with the entry's ItemId.
                     return new ItemIdWithvalue(){ItemId = item.ItemId, ItemValue = item.GetValue()};
                 }
            }
            // Reached only when the running sum never reaches the drawn value. That happens, for
            // example, when a draw of 1.0 meets a float total just under 1, or when the Rates add
            // up to less than 1. The tier is then picked uniformly and its Rate is ignored,
            // because integer Random.Range excludes its upper bound. An empty list also ends up
            // here, and indexing position 0 of it throws.
            var randomItem = RewardData[Random.Range(0, RewardData.Count)].GetRandomItem();
               return new ItemIdWithvalue()
                   { ItemId = randomItem.ItemId,ItemValue = randomItem.GetValue() };
        }
        /// <summary>
        /// Checks the distribution by calling GetRandomReward count times and logging how often
        /// each ItemId came out. It uses whatever tiers the list holds at the time, and a count of
        /// 0 or less logs nothing.
        /// </summary>
        public void TestDrop(int count = 1000000)
        {
            // The dictionary is keyed by ItemId only. Tiers whose entries repeat one ItemId with
            // different ranges are merged into a single count, and amounts are not summed, so each
            // draw adds exactly 1.
            Dictionary<int, int> tObject = new Dictionary<int, int>();
            // With the default of one million draws, a tier with Rate 0.01 is expected about 10000
            // times, split among its entries.
            for (int i = 0; i < count; i++)
            {
                var reward = GetRandomReward();
                // Adds a zero entry the first time an ItemId is seen, so the increment below never
                // hits a missing key.
                if (!tObject.ContainsKey(reward.ItemId))
                {
                    tObject.Add(reward.ItemId, 0);
                }

                tObject[reward.ItemId]++;
            }

            // Logs one line per distinct ItemId, in the dictionary's enumeration order rather than
            // sorted by ItemId.
            foreach (var drop in tObject)
            {
                Debug.Log($"Item: {drop.Key} has {drop.Value} time(s) drop");
            }
        }
    }
}

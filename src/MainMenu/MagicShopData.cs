/*
 * Saved state of the magic shop: the current item entries with their sold flags, the start of the
 * current refresh window, and how many paid refreshes were used today. The manager decides when to
 * call the refresh methods; this class only rebuilds the item list, aligns the window start and
 * answers the time checks. It is saved through BinaryFormatter, which writes all fields, and
 * through Newtonsoft JSON, which uses the public properties.
 */
using System;
using UnityEngine;

namespace MainMenu
{
    [System.Serializable]
    public class MagicShopData
    {
        /// <summary>
        /// Not marked SerializeField, so Unity's inspector does not show it, but BinaryFormatter
        /// saves it and JSON reaches it through RefreshedCount.
        /// </summary>
        private int refreshedCount;
        [SerializeField] MagicShopItemState[] listSelectedItemIndex;
        [SerializeField] private DateTime lastRefreshMoment = new DateTime();

        #region Getter and Setters
        public MagicShopItemState[] ListSelectedItemIndex { get { return listSelectedItemIndex; } set { listSelectedItemIndex = value; } }
        public DateTime LastRefresh { get { return lastRefreshMoment; } set { lastRefreshMoment = value; } }
        public int RefreshedCount { get { return refreshedCount; } set { refreshedCount = value; } }
        #endregion

        /// <summary>
        /// Increase the refresh-count by 1
        /// </summary>
        public void RefreshTheListItem()
        {
            ++refreshedCount;
        }

        /// <summary>
        /// Calculate the last refresh-time
        /// </summary>
        /// <param name="now">Current time</param>
        /// <param name="delayHourRefresh">The delay time between 2 refresh-time</param>
        public void SetRefreshMoment(DateTime now, int delayHourRefresh)
        {
            // Integer division rounds the hour down to the start of its window: at 14:37 with a
            // 3-hour delay, 14 / 3 = 4, giving 12:00 the same day. A delay of 0 divides by zero.
            var div = now.Hour / delayHourRefresh;
            lastRefreshMoment = new DateTime(now.Year, now.Month, now.Day, div * delayHourRefresh, 0, 0);
        }

        /// <summary>
        /// Check if a slot is sold
        /// </summary>
        /// <param name="slotIndex">Index of slot</param>
        /// <returns> True if sold out</returns>
        public bool IsSlotSoldOut(int slotIndex)
        {
            return listSelectedItemIndex[slotIndex].isSold;
        }

        /// <summary>
        /// Starts a new timed window and replaces all items as unsold; the refresh counter is left
        /// alone, so a new-day caller resets it separately.
        /// </summary>
        public void RefreshShopItemByTime(MagicShopItem[] listItem, int delayHourRefresh)
        {
            SetRefreshMoment(DateTime.Now, delayHourRefresh);

            // refresh shop items according to the new day
            listSelectedItemIndex = new MagicShopItemState[listItem.Length];
            MagicShopItemState magicShopItemState = new MagicShopItemState();
            for (int i = 0; i < listSelectedItemIndex.Length; i++)
            {
                magicShopItemState.item = listItem[i];
                magicShopItemState.isSold = false;
                listSelectedItemIndex[i] = magicShopItemState;
            }
        }

        /// <summary>
        /// Replaces the items and counts one paid refresh but keeps lastRefreshMoment, so the timed
        /// schedule and the countdown do not change.
        /// </summary>
        public void RefreshShopItemByGem(MagicShopItem[] listItemIndex)
        {
            Debug.Log("Refresh shop items by Gem");
            ++refreshedCount;
            listSelectedItemIndex = new MagicShopItemState[listItemIndex.Length];
            MagicShopItemState magicShopItemState = new MagicShopItemState();
            for (int i = 0; i < listSelectedItemIndex.Length; i++)
            {
                magicShopItemState.item = listItemIndex[i];
                magicShopItemState.isSold = false;
                listSelectedItemIndex[i] = magicShopItemState;
            }
        }

        /// <summary>
        /// Reads the entry, changes it and writes it back, so the sold flag ends up stored in the
        /// array.
        /// </summary>
        public void MarkAItemAsSold(int itemIndex)
        {
            MagicShopItemState newItem = listSelectedItemIndex[itemIndex];
            newItem.isSold = true;
            listSelectedItemIndex[itemIndex] = newItem;
        }

        public bool IsPassedTheLastMoment(DateTime current, int delayRefresh)
        {
            // With a last refresh at 12:00 and a delay of 3, this becomes true at exactly 15:00.
            return lastRefreshMoment.AddHours(delayRefresh) <= current;
        }

        public bool IsNewDay(DateTime now)
        {
            // The time of day is dropped, so a refresh at 23:00 followed by a check at 00:10 the
            // next day already counts as a new day.
            var lastRefreshDate = new DateTime(lastRefreshMoment.Year, lastRefreshMoment.Month, lastRefreshMoment.Day);
            var nowDate = new DateTime(now.Year, now.Month, now.Day);

            return lastRefreshDate.AddDays(1) <= nowDate;     
        }

        public void ResetTheRefreshCounter()
        {
            refreshedCount = 0;
        }
    }
}

/*
 * Shows one reward bar per clear of a floor, and fills each visible bar with that floor's data
 * from TowerManager.
 */
using Common.Utilities;
using System.Collections.Generic;
using Tower.Logic;
using UnityEngine;

namespace Tower.UiControlder.Reward
{
    public class RewardBarsControler : MonoBehaviour
    {
        [SerializeField]
        private List<ClearFloorUi.ClearFloorRewardBarUiHandler> rewardBarList;

        private int clearCount;

        private int floorId;

        public void Refresh(int fid, int cCount)
        {

            clearCount = cCount;
            floorId = fid;

            FloorData flD = TowerManager.Instance.GetFloorData(fid);

            for (int i = 0; i < rewardBarList.Count; i++)
            {
                // Bars are shown for indices below the clear count. With 3 bars and cCount 2, bars
                // 0 and 1 are filled and refreshed and bar 2 is hidden; cCount 0 hides them all.
                rewardBarList[i].SetActive(i < clearCount);

                if (i < clearCount)
                {
                    rewardBarList[i].data = flD;
                    rewardBarList[i].Refresh();
                }
            }
        }
    }
}

using System.Collections.Generic;
using Inventory.UIControler;
using UnityEngine;

namespace Tower.UiControlder.ClearFloorUi
{
    // One clear's bar: the items the floor gives.
    public class ClearFloorRewardBarUiHandler : MonoBehaviour
    {
        [SerializeField] private List<IconVisualForReward> rewardIcons = new List<IconVisualForReward>();

        [HideInInspector] public FloorData data;

        public void Refresh()
        {
            var rewards = data.ListReward1;
            for (int i = 0; i < rewardIcons.Count; i++)
            {
                if (i < rewards.Count) rewardIcons[i].ShowIcon(rewards[i].ItemId);
                rewardIcons[i].SetActive(i < rewards.Count);
            }
        }

        public void SetActive(bool active)
        {
            gameObject.SetActive(active);
        }
    }
}

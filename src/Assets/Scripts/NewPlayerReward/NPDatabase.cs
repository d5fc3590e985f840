/*
 * Asset holding the ordered new-player reward list; NPRewardPanelHandler gives entry i to the card
 * for day i.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.NewPlayerReward
{
    [CreateAssetMenu(fileName = "New Player Database", menuName = "Reward/Reward Player Database")]
    public class NPDatabase : ScriptableObject
    {

        [SerializeField]
        private List<NPItemRewardModel> rewardList;

        public List<NPItemRewardModel> RewardList { get { return rewardList; } }
    }
}

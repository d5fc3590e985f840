/*
 * Drives a map's star reward slots: each child holds one RewardItemUi, and RefreshUi gives every
 * slot its sprite and value, flagging the slots below the earned star count.
 */
using System.Collections.Generic;
using MapSystem.UI_Controler.PrepareBattlePanel;
using UnityEngine;

namespace MapSystem.UI_Controler
{
	public class StarMapManager : MonoBehaviour {

        [SerializeField]
        private Sprite _imgNormalState;

        [SerializeField]
        private Sprite _imgStarState;

        [SerializeField]
        private List<RewardItemUi> _stars = new List<RewardItemUi>();

        // Use this for initialization
        void Awake () {
			
            // Children are appended after any slots already in the serialized list; a child
            // without RewardItemUi adds null.
            for (int i = 0; i < transform.childCount; i++)
            {
                _stars.Add(transform.GetChild(i).GetComponent<RewardItemUi>());
            }
        }

        public void RefreshUi(int star, List<Sprite> itemsReward, List<int> values)
        {
            for(int i = 0; i < _stars.Count; i++)
            {
                // With star = 2 and three slots, slots 0 and 1 get true as the third flag and slot
                // 2 false; itemsReward and values need one entry per slot.
                if (i < star)
                {
                    _stars[i].RefreshUi(itemsReward[i], false, true, values[i]);
                }else if (i == star)
                {
                    _stars[i].RefreshUi(itemsReward[i], false, false, values[i]);
                }
                else
                {
                    _stars[i].RefreshUi(itemsReward[i], false, false, values[i]);
                }
            }
        }
    }
}

using Tower.UiControlder.Reward;
using UnityEngine;
using UnityEngine.UI;

namespace Tower.UiControlder.ClearFloorUi
{
    // The popup after a sweep: the floor and one reward bar a clear.
    public class ClearFloorUiHandler : MonoBehaviour
    {
        [SerializeField] private Text textTitle;
        [SerializeField] private RewardBarsControler rewardBars;

        [HideInInspector] public int FlId;
        [HideInInspector] public int ClearCount;

        public void Refresh()
        {
            if (textTitle != null) textTitle.text = string.Format("F {0} x{1}", FlId + 1, ClearCount);
            rewardBars.Refresh(FlId, ClearCount);
        }
    }
}

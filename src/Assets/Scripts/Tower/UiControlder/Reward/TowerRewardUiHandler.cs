using UnityEngine;

namespace Assets.Scripts.Tower.UiControlder.Reward
{
    // One reward slot of a reward bar.
    public class TowerRewardUiHandler : MonoBehaviour
    {
    }
}

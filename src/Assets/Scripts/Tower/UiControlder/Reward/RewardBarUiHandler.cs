/*
 * Holds inspector references for a reward bar: a picker visual, the reward item handlers and two
 * gem price texts. No behaviour is defined on it.
 */
using System.Collections.Generic;
using Common.Utilities;
using Database;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Tower.UiControlder.Reward
{
    public class RewardBarUiHandler : MonoBehaviour
    {
        [SerializeField]
        private RectTransform pickerVisual;

        [SerializeField]
        private List<TowerRewardUiHandler> rewardUiList;

        [SerializeField]
        private Text gemClaimAllText;

        [SerializeField]
        private Text gemClaimOneTimeText;
    }
}

/*
 * Drives one floor row of the tower list. Refresh writes the floor number, the attempts left and
 * the cleared colour, and decides whether the row accepts taps. A tap broadcasts the floor id
 * together with the row's border anchor, so the list and the enemy preview can react.
 */
using System.Collections.Generic;
using Tower.Logic;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using GameConfigs;
using Common.Utilities;

namespace Tower.UiControlder
{
    public class FloorUiHandler : MonoBehaviour
    {

        [SerializeField]
        private Text floorIdText;
        [SerializeField]
        private Text enterChanceText;
        [SerializeField]
        private Image floorStatusImage;
        [SerializeField]
        private RectTransform borderPlaceHolder;
        [SerializeField]
        private List<Color> statusColors;

        [HideInInspector]
        public FloorData floorData;

        private bool isClickable;

        public void Refresh(FloorData data, int atkChance, int currentFloorCleared = -1)
        {
            floorData = data;

            // Ids are zero-based, so floor Id 0 shows as F 1.
            floorIdText.text = string.Format("F {0}", (1 + data.Id));

            enterChanceText.text = string.Format("{0}/{1}", atkChance, GameConfigManager.Instance.Config.tw_ChanceEnterFLoor);

            // statusColors needs at least two entries: index 0 colours floors at or below the
            // cleared id, and index 1 colours the rest. With the default of -1, every floor uses
            // index 1.
            floorStatusImage.color = floorData.Id <= currentFloorCleared ? statusColors[0] : statusColors[1];

            // Only cleared floors and the next one accept taps. With currentFloorCleared 2, ids 0
            // to 3 are clickable; with -1, only id 0 is.
            isClickable = floorData.Id <= currentFloorCleared + 1;
        }

        public void SetActive(bool active)
        {
            gameObject.SetActive(active);
        }

        #region button

        public void OnFloorClicked()
        {
            if (isClickable)
            {
                MessageBroker.Default.Publish<FloorClickEvent>(new FloorClickEvent(borderPlaceHolder, floorData.Id));
            }
        }

        #endregion
    }
}

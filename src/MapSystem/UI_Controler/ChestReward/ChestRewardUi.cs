/*
 * Chest button on the map. A click publishes an OpenChestRewardPreviewPopup message carrying its
 * chest data, and does nothing while no data is set. OnClaimed hides the chest.
 */
using MapSystem.DataBase;
using UnityEngine;

namespace MapSystem.UI_Controler.ChestReward
{
    public class ChestRewardUi : MonoBehaviour
    {
        [HideInInspector]
        public ChestRewardDataModel chestData;

        public void OnChestClicked()
        {
            if (chestData != null)
            {
                UniRx.MessageBroker.Default.Publish(new OpenChestRewardPreviewPopup(chestData));
            }
        }

        public void OnClaimed()
        {
            gameObject.SetActive(false);
        }
    }
}

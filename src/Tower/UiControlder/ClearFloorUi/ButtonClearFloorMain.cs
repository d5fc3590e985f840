/*
 * Main clear button for the selected tower floor. A FloorClickEvent sets the floor. Refresh shows
 * the owned clear-scroll count and enables the button only when the floor has chances left and has
 * been reached. OnClick checks scroll and power counts against the config thresholds. It then
 * hands the floor to two ClearFloorButtonUiHanlder buttons and hides itself. Nothing is spent
 * here.
 */
using Assets.Scripts.Tower.UiControlder.ClearFloorUi;
using Common.Utilities;
using GameConfigs;
using GameEvent.Events;
using GameEvent.Events.Popup;
using Managers.Inventory;
using Tower.Logic;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Tower.UiControlder.ClearFloorUi
{
    public class ButtonClearFloorMain : MonoBehaviour {
        [SerializeField]
        private Button clearButton;
        [SerializeField]
        private Text scrollValue;
        [SerializeField]
        private ClearFloorButtonUiHanlder clearBtn1;
        [SerializeField]
        private ClearFloorButtonUiHanlder clearBtn3;
        [HideInInspector]
        public int currentFloor = -1;
	
        /// <summary>
        /// Cleared on disable, so the click subscription exists only while this object is active;
        /// Clear disposes the subscription and keeps the composite usable on the next enable.
        /// </summary>
        private CompositeDisposable disposable = new CompositeDisposable();
        private void OnEnable()
        {
            // Skips the refresh until a floor is chosen, which keeps GetAtkChance from adding an
            // entry for -1.
            if (currentFloor >= 0)
            {
                Refresh();
            }
            MessageBroker.Default.Receive<FloorClickEvent>().Subscribe(OnFloorClicked).AddTo(disposable);
        }

        private void OnDisable()
        {
            disposable.Clear();
        }

        private void OnFloorClicked(FloorClickEvent floorClickEvent)
    {
        currentFloor = floorClickEvent.FloorId;
        Refresh();
    }

    public void Refresh()
    {
        // GetAtkChance may add a default entry and always saves the tower data.
        int currentAtkChance = Singleton<TowerManager>.Instance.GetAtkChance(currentFloor);
        int currentReachedFloor = Singleton<TowerManager>.Instance.UserData.CurrentFloorCleared;
        var clearScrollItem =
            Singleton<InventoryManager>.Instance.GetItem(
                Singleton<GameConfigManager>.Instance.Config.tw_ItemClearFloorId, false);

        scrollValue.text = string.Format("{0}",clearScrollItem == null ? 0 : clearScrollItem.ItemValue);
        // Needs chances left and a selected floor no higher than the highest cleared, e.g. if
        // floor 4 is cleared, selecting 5 disables the button and selecting 4 with 2 chances
        // enables it.
        clearButton.interactable = currentAtkChance > 0 && !(currentReachedFloor < currentFloor);
        // The two count buttons stay hidden until OnClick passes its checks.
        clearBtn1.gameObject.SetActive(false);
        clearBtn3.gameObject.SetActive(false);
    }

    public void OnClick()
    {
        var clearScrollItem =
            Singleton<InventoryManager>.Instance.GetItem(
                Singleton<GameConfigManager>.Instance.Config.tw_ItemClearFloorId, false);
        int scrollValueOwned = clearScrollItem == null ? 0 : clearScrollItem.ItemValue;
        int powerValueOwned = Singleton<PlayerData.PlayerManager>.Instance.GetValue(PlayerResourceType.Power);

        // A shortfall in scrolls shows a message popup and stops before the power check.
        if (scrollValueOwned < Singleton<GameConfigManager>.Instance.Config.tw_Scroll)
        {
            MessageBroker.Default.Publish(new OpenMessagePopupEvent("You need more Clear Scroll!"));
            return;
        }

        // A shortfall in power opens the out-of-resource popup for Power.
        if (powerValueOwned < Singleton<GameConfigManager>.Instance.Config.tw_Power)
        {
            MessageBroker.Default.Publish(new OpenPopupOutOfResource(PlayerResourceType.Power));
            return;
        }

        clearBtn1.gameObject.SetActive(true);
        clearBtn3.gameObject.SetActive(true);

        // The floor is set before each Refresh so the buttons show data for this floor.
        clearBtn1.CurrentFloor = currentFloor;
        clearBtn3.CurrentFloor = currentFloor;
        clearBtn1.Refresh();
        clearBtn3.Refresh();
        // Hides this button so that the two count buttons take its place.
        gameObject.SetActive(false);
    }
}
}

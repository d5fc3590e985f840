using Common.Utilities;
using GameConfigs;
using GameEvent.Events;
using GameEvent.Events.Popup;
using Managers.Inventory;
using PlayerData;
using Tower.Logic;
using Tower.UiControlder;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Tower.UiControlder.ClearFloorUi
{
    // A sweep button (x1 or x3) of a cleared floor: each clear spends clear scrolls, power and one
    // attempt, and grants the floor's rewards; CleardFloorEvent reports the clears.
    public class ClearFloorButtonUiHanlder : MonoBehaviour
    {
        [SerializeField] private int clearCount = 1;
        [SerializeField] private Button button;
        [SerializeField] private Text textScrollCost;
        [SerializeField] private GameObject mainButton;

        [HideInInspector] public int CurrentFloor = -1;

        private readonly CompositeDisposable disposable = new CompositeDisposable();

        private void OnEnable()
        {
            MessageBroker.Default.Receive<CloseBtnClearBtn>().Subscribe(e => Close()).AddTo(disposable);
        }

        private void OnDisable()
        {
            disposable.Clear();
        }

        public void Refresh()
        {
            var config = Singleton<GameConfigManager>.Instance.Config;
            if (textScrollCost != null) textScrollCost.text = (config.tw_Scroll * clearCount).ToString();
            if (button != null) button.interactable = Singleton<TowerManager>.Instance.GetAtkChance(CurrentFloor) >= clearCount;
        }

        public bool IsAvailable(bool showMessage = false)
        {
            var config = Singleton<GameConfigManager>.Instance.Config;
            var towerManager = Singleton<TowerManager>.Instance;
            if (CurrentFloor < 0 || CurrentFloor > towerManager.UserData.CurrentFloorCleared)
            {
                if (showMessage) MessageBroker.Default.Publish(new OpenMessagePopupEvent("Clear this floor first!"));
                return false;
            }

            if (towerManager.GetAtkChance(CurrentFloor) < clearCount)
            {
                if (showMessage) MessageBroker.Default.Publish(new OpenMessagePopupEvent("No attempts left on this floor!"));
                return false;
            }

            if (!Singleton<InventoryManager>.Instance.IsItemValueVaild(config.tw_ItemClearFloorId, config.tw_Scroll * clearCount))
            {
                if (showMessage) MessageBroker.Default.Publish(new OpenMessagePopupEvent("You need more Clear Scroll!"));
                return false;
            }

            return Singleton<PlayerManager>.Instance.IsValueVaild(PlayerResourceType.Power, config.tw_Power * clearCount, showMessage);
        }

        public void OnClick()
        {
            if (!IsAvailable(true)) return;
            var config = Singleton<GameConfigManager>.Instance.Config;
            var inventory = Singleton<InventoryManager>.Instance;
            inventory.ChangeItemValue(config.tw_ItemClearFloorId, -config.tw_Scroll * clearCount);
            Singleton<PlayerManager>.Instance.ConsumeResourceValue(PlayerResourceType.Power, -config.tw_Power * clearCount, true);
            var floor = Singleton<TowerManager>.Instance.GetFloorData(CurrentFloor);
            for (int i = 0; i < clearCount; i++)
            {
                inventory.AddItemList(floor.ListReward(), false);
            }

            MessageBroker.Default.Publish(new CleardFloorEvent(CurrentFloor, clearCount));
            Close();
        }

        private void Close()
        {
            gameObject.SetActive(false);
            if (mainButton != null) mainButton.SetActive(true);
        }
    }
}

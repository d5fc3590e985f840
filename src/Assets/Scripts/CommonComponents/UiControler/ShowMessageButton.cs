using GameEvent.Events;
using UniRx;
using UnityEngine;


namespace Assets.Scripts.CommonComponents.UiControler
{
    public class ShowMessageButton : MonoBehaviour
    {
        [SerializeField]
        private string messageKey;

        public void ShowMessage()
        {

            MessageBroker.Default.Publish(new global::GameEvent.Events.Popup.OpenMessagePopupEvent(GameSettingManager.GetString(this.messageKey)));

        }
    }
}

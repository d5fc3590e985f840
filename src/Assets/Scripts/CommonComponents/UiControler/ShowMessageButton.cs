/*
 * Publishes an open-message-popup event on the UniRx default broker when ShowMessage is called,
 * carrying the text that GameSettingManager returns for the serialized key.
 */
using GameEvent.Events.Popup;
using GameEvent.Events;
using UniRx;
using UnityEngine;
using UnityEngine.UI;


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

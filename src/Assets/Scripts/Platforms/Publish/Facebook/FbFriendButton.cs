/*
 * Click handler that publishes an empty OpenFbPopupEvent on the UniRx MessageBroker for popup
 * listeners.
 */
namespace Assets.Scripts.Platforms.Publish.Facebook
{
    using UnityEngine;
    using UnityEngine.UI;
    using UniRx;

    public class OpenFbPopupEvent
    {

    }
    public class FbFriendButton : MonoBehaviour
    {
        public void OnBtnClick()
        {
            MessageBroker.Default.Publish(new OpenFbPopupEvent());
        }
    }
}

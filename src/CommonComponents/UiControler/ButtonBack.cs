/*
 * Dispatches a back-to-last-menu-screen event through EventDispatcherPortal whenever
 * BackToLastScene is called, for example from a UI button.
 */
using GameEvent;
using MainMenu;
using UnityEngine;

namespace CommonComponents.UiControler
{
    [ExecuteInEditMode]
    public class ButtonBack : MonoBehaviour
    {
        public void BackToLastScene()
        {
            EventDispatcherPortal.Dispatch(new BackToLastMenuScreenEvent());
        }
    }
}

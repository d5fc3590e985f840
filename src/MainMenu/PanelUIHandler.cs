using Common.Utilities;
using GameEvent;
using UnityEngine;

namespace MainMenu
{
    public abstract class PanelUIHandler : MonoBehaviour
    {
        protected EventDispatcher eventDispatcher;
        protected RectTransform handledPanel;

        protected virtual void Awake()
        {
            eventDispatcher = Singleton<EventDispatcher>.Instance;
        }

        public abstract void OpenPanel();

        protected abstract void InstantiatePanelWithPath();

        protected void StandardPanelView()
        {
            PanelHolderManager.Instance.StandardPanelView(handledPanel);
        }
    }
}

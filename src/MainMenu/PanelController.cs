/*
 * Base for main-menu panel controllers: keeps a panel object and its RectTransform for subclasses,
 * with empty virtual OpenPanel and ClosePanel to override.
 */
using UnityEngine;

namespace MainMenu
{
    public class PanelController : MonoBehaviour
    {
        protected GameObject loadedPanel;

        protected RectTransform rectPanel;

        public virtual void OpenPanel()
        {

        }

        public virtual void ClosePanel()
        {

        }

    }
}

// Stand-in for UnityEngine.UI.Graphic (Unity engine): a drawn UI element; holds its colour and raycast flag.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
        public bool raycastTarget { get; set; } = true;
    }
}

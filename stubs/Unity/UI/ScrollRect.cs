// Stand-in for UnityEngine.UI.ScrollRect (Unity engine): a scroll view; nothing scrolls without input.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour
    {
    }
}

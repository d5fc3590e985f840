// Stand-in for UnityEngine.UI.LayoutGroup (Unity engine): base of the layout groups; children are not laid out.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class LayoutGroup : UIBehaviour
    {
    }
}

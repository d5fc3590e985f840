// Stand-in for UnityEngine.UI.GraphicRaycaster (Unity engine): holds whether UI input is on.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class GraphicRaycaster : UIBehaviour
    {
    }
}

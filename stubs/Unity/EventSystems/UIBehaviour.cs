// Stand-in for UnityEngine.EventSystems.UIBehaviour (Unity engine): base of the UI components (they live on a RectTransform).
namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
    }
}

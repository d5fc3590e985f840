// Stand-in for UnityEngine.EventSystems.EventSystem (Unity engine): input routing; no device here, it only holds its state.
namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
    }
}

// Stand-in for UnityEngine.UI.Selectable (Unity engine): an interactable UI control.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        [SerializeField] Graphic m_TargetGraphic;
        public bool interactable { get; set; } = true;
        public Image image { get => (m_TargetGraphic ? m_TargetGraphic : GetComponent<Graphic>()) as Image; set => m_TargetGraphic = value; }
        public bool IsInteractable() => interactable && isActiveAndEnabled;
    }
}

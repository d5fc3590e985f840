using UnityEngine;

namespace Tutorial
{
    // Marks a control the tutorials can point at; it is known to the TutorialManager by its id
    // while it is enabled.
    public class TutorialAnchor : MonoBehaviour
    {
        [SerializeField] private int anchorId;

        private void OnEnable()
        {
            if (GameSingleton.Instance != null && GameSingleton.Instance.TutorialManager != null)
                GameSingleton.Instance.TutorialManager.RegisterAnchor(anchorId, GetComponent<RectTransform>());
        }

        private void OnDisable()
        {
            if (GameSingleton.Instance != null && GameSingleton.Instance.TutorialManager != null)
                GameSingleton.Instance.TutorialManager.UnregisterAnchor(anchorId, GetComponent<RectTransform>());
        }
    }
}

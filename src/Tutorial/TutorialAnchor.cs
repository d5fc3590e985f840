using UnityEngine;
using UnityEngine.UI;

namespace Tutorial
{
    // Marks a control the tutorials can point at; it is known to the TutorialManager by its id
    // while it is enabled, and a tap on it is reported to the TutorialManager.
    public class TutorialAnchor : MonoBehaviour
    {
        [SerializeField] private int anchorId;

        private void Awake()
        {
            var button = GetComponent<Button>();
            if (button != null) button.onClick.AddListener(OnTap);
        }

        private void OnTap()
        {
            if (GameSingleton.Instance != null && GameSingleton.Instance.TutorialManager != null)
                GameSingleton.Instance.TutorialManager.TapAnchor(GetComponent<RectTransform>());
        }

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

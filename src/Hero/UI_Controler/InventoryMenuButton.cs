using UnityEngine;
using UnityEngine.UI;

namespace Hero.UI_Controler
{
    // The hero screen's inventory button, usable only for owned heroes.
    public class InventoryMenuButton : MonoBehaviour
    {
        [SerializeField] private Button button;

        public void SetEnable(bool isEnable)
        {
            if (button == null) button = GetComponent<Button>();
            button.interactable = isEnable;
        }
    }
}

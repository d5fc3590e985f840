/*
 * A button that switches auto mode: it stores the state, writes it to the shared gameplay
 * parameters as isAutoOnStart, shows the matching sprite, and unless the change is visual only,
 * asks AllyManager to change its handle mode.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Gameplay
{
    public class AutoToggleController : MonoBehaviour
    {
        [SerializeField] private bool isOn;
        [SerializeField] private AllyManager allyManager;

        [Header("UI")] [SerializeField] private Button toggleButton;
        [SerializeField] private Sprite spriteOn;
        [SerializeField] private Sprite spriteOff;

        public bool IsOn
        {
            get => isOn;
            set => isOn = value;
        }

        public void SetToggleState(bool isOn, bool isVisualOnly)
        {
            // Because isOn is a bool, the second branch only runs when isOn is true, so the two
            // branches pick the on or off sprite.
            const bool defaultValue = true;
            this.isOn = isOn;
            GameplayComponentCacher.Instance.GameplayParameters.isAutoOnStart = isOn;
            if (!isOn)
                toggleButton.image.sprite = spriteOff;
            else if (isOn == defaultValue)
                toggleButton.image.sprite = spriteOn;
            // With isVisualOnly the stored state and the sprite change, but AllyManager is left
            // alone.
            if (!isVisualOnly) allyManager.ChangeHandleMode();
        }

        public void SetInteractable(bool isInteractable)
        {
            // Turning off raycastTarget keeps the button visible while it stops receiving presses.
            toggleButton.image.raycastTarget = isInteractable;
        }

        public void ChangeCurrentState()
        {
            SetToggleState(!isOn, false);
        }
    }
}

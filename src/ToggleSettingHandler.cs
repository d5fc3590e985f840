/*
 * Drives one on/off settings switch. Setting or changing the state plays the on or off animator
 * trigger, invokes the registered listeners and calls GameSettingManager.ButtonClicked.
 */
using Common.Utilities;
using GameEvent;
using Services;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ToggleSettingHandler : MonoBehaviour
{
    [SerializeField]
    private Animator anim;
    [SerializeField]
    private Toggle toggle;
    private UnityEvent onStateChangeEvent = new UnityEvent();

    public void SetToggleState(bool isOn, UnityAction action)
    {
        toggle.isOn = isOn;
        // This runs before AddListener, so the action passed in is not fired by the initial sync,
        // though ButtonClicked still is.
        OnStateChange(isOn);
        onStateChangeEvent.AddListener(action);
    }

    public void OnStateChange(bool isOn)
    {
        if (isOn)
        {
            TweenRight();
        }
        else
        {
            TweenLeft();
        }
        if (onStateChangeEvent != null)
        {
            onStateChangeEvent.Invoke();
        }
        GameSettingManager.ButtonClicked();
    }

    private void TweenLeft()
    {
        anim.SetTrigger(CommonStaticFields.toggleOffClip);
    }

    private void TweenRight()
    {
        anim.SetTrigger(CommonStaticFields.toggleOnClip);
    }
}

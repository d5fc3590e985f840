/*
 * Drives one skill button: it stores an icon and a trigger callback, shows or hides its group, and
 * on DisplayCooldown runs two cooldown visuals side by side, a fill tweened from 1 to 0 and a text
 * countdown that ticks once per second. Each new cooldown stops the previous countdown and tween
 * first. TriggerButton only forwards to the stored callback.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Gameplay
{
    public class GroupButtonSkill : MonoBehaviour
    {
        [Header("UI Stuff")]
        [SerializeField] protected RectTransform buttonSkill;
        [SerializeField] protected Image cooldownImage;
        [SerializeField] protected Image imgSkillIcon;
        [SerializeField] protected Text cooldownText;
        public GameObject blockImage;
        

        private Vector3 visualAnchorPosition;
        private RectTransform groupButton;

        private Tween cooldownTween;
        private int currentCountDownTime;
        private IEnumerator textCooldownCoroutine;
        
        /// <summary>
        /// Empty delegates let TriggerButton be invoked before InitButtonSkill assigns a callback.
        /// </summary>
        UnityAction refreshAction = () => { };
        UnityAction onTriggerButton = () => { };

        public void ShowGroup()
        {
            gameObject.SetActive(true);
        }

        public void HideGroup()
        {
            gameObject.SetActive(false);
        }

        public void InitButtonSkill(Sprite skillIcon, UnityAction actionOnTrigger)
        {
            // A null icon keeps whatever sprite is already assigned.
            if (skillIcon != null)
            {
                imgSkillIcon.sprite = skillIcon;
            }

            onTriggerButton = actionOnTrigger;
            
            gameObject.SetActive(true);
        }

        public void InitSpellButton()
        {
            gameObject.SetActive(true);
        }

        public void DisplayCooldown(float time)
        {
            if (textCooldownCoroutine != null)
                StopCoroutine(textCooldownCoroutine);
            if (cooldownText != null)
            {
                // The cast truncates, so a cooldown of 2.7 seconds shows 2 and counts whole
                // seconds while the fill runs the full 2.7.
                textCooldownCoroutine = DoTextCountDown((int)time);
                StartCoroutine(textCooldownCoroutine);
            }

            if (cooldownImage != null)
            {
                cooldownImage.gameObject.SetActive(true);
                cooldownImage.fillAmount = 1;
                // Killing the old tween keeps its OnComplete from hiding the image during the new
                // cooldown.
                cooldownTween.Kill();
                cooldownTween = cooldownImage.DOFillAmount(0, time).OnComplete(OnSkillRefreshed);
            }
        }

        private void OnSkillRefreshed()
        {
            cooldownImage.gameObject.SetActive(false);
        }
        
        
        public void SetActivationLock(bool isLocked)
        {
            if (blockImage != null)
                blockImage.SetActive(isLocked);
        }
        
        IEnumerator DoTextCountDown(int time)
        {
            currentCountDownTime = time;
            cooldownText.text = CommonStaticFields.NumberToString(currentCountDownTime);

            while (currentCountDownTime > 0)
            {
                // Each pass waits one second before decrementing, so the text reaches 0 after time
                // seconds.
                yield return CommonStaticFields.WaitForSeconds(1f);
                currentCountDownTime--;
                cooldownText.text = CommonStaticFields.NumberToString(currentCountDownTime);
            }

            // Clearing the field shows no countdown is running, so the next DisplayCooldown skips
            // StopCoroutine.
            textCooldownCoroutine = null;
        }

        public void TriggerButton()
        {
            onTriggerButton.Invoke();
        }
    }
}

/*
 * Displays one online gift milestone: its gift slots, a countdown to its claim hour, and claim,
 * claimed or missed markers. PresentADetailGifts fills the slots and starts a countdown coroutine
 * that updates once per second. Its handle is kept in countdownRoutine so a new start can stop the
 * old one first. Disabling the object stops the countdown and enabling it starts it again, and any
 * SetAs method that hides the countdown text ends the loop.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace MainMenu
{
    public class OnlineGiftDetail : MonoBehaviour
    {
        [SerializeField]
        private Text textCountdown;

        [SerializeField]
        private OnlineGiftSlot[] slotsGift;

        [SerializeField]
        private GameObject buttonClaim;

        [SerializeField]
        private GameObject checkAsClaimed;

        [SerializeField]
        private GameObject checkAsMissed;

        private OnlineGiftMilestone detail;

        private Coroutine countdownRoutine;

        private void StopCountdown()
        {
            if (countdownRoutine != null)
            {
                StopCoroutine(countdownRoutine);
                countdownRoutine = null;
            }
        }

        public void PresentADetailGifts(OnlineGiftMilestone detail)
        {
            this.detail = detail;
            
            // Markers are cleared here and the countdown text is shown afterwards, so a
            // re-presented row starts in its waiting state.
            for (var i = 0; i < detail.milestoneGift.Length; i++)
            {
                checkAsClaimed.SetActive(false);
                buttonClaim.SetActive(false);
                checkAsMissed.SetActive(false);
                textCountdown.gameObject.SetActive(false);
                
                slotsGift[i].PresentRewardSlot(detail.milestoneGift[i]);
            }
            textCountdown.gameObject.SetActive(true);
            StopCountdown();
            // StartCoroutine needs an active object, so when inactive the countdown is left to
            // OnEnable.
            if (isActiveAndEnabled)
            {
                countdownRoutine = StartCoroutine(TimeCountDown());
            }
        }
        
        private void OnDisable()
        {
            StopCountdown();
        }

        private void OnEnable()
        {
            countdownRoutine = StartCoroutine(TimeCountDown());
        }

        public void SetAsAvailableGift()
        {
            checkAsClaimed.SetActive(false);
            buttonClaim.SetActive(true);
            checkAsMissed.SetActive(false);
            textCountdown.gameObject.SetActive(false);
        }

        public void ClaimGifts()
        {
            SetAsAvailableGift();
        }

        public void SetAsTakenGift()
        {
            checkAsClaimed.SetActive(true);
            checkAsMissed.SetActive(false);
            buttonClaim.SetActive(false);
            textCountdown.gameObject.SetActive(false);

            // A taken row lights the bound on every one of its slots.
            var length = slotsGift.Length;
            for (var i = 0; i < length; i++)
            {
                slotsGift[i].SetActivateLightBound(true);
            }

            StopCountdown();
        }

        public void SetAsMissedGift()
        {
            checkAsMissed.SetActive(true);
            checkAsClaimed.SetActive(false);
            buttonClaim.SetActive(false);
            textCountdown.gameObject.SetActive(false);

            StopCountdown();
        }

        private IEnumerator TimeCountDown()
        {
            // The loop checks that the countdown text is still active before each tick, so hiding
            // the text stops the coroutine.
            while (textCountdown.gameObject.activeInHierarchy)
            {
                var today = System.DateTime.Now;
                // The claim time is today at hour timeToGet, which must be 0 to 23 for the
                // DateTime constructor.
                var claimTime = new System.DateTime(today.Year,today.Month,today.Day, detail.timeToGet, 0, 0);
                var diff = TimeHelper.GetDiffFromNowInTicks(claimTime.Ticks);
                // A positive difference is treated as the claim hour having arrived; otherwise its
                // magnitude is the time remaining.
                if (diff > 0)
                {
                    SetAsAvailableGift();
                }
                else
                {
                    diff *= -1;
                }
                // Hours, minutes and seconds are each two digits, so 90 minutes remaining reads
                // 01:30:00.
                textCountdown.text =
                    $"Available in: {TimeSpan.FromTicks(diff).Hours:D2}:{TimeSpan.FromTicks(diff).Minutes:D2}:{TimeSpan.FromTicks(diff).Seconds:D2}";
                yield return CommonStaticFields.WaitForSeconds(1f);
            }
        }
    }
}

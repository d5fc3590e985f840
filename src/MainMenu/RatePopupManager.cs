/*
 * Star-rating popup. Slider or button input lights the first N point objects and stores N, and the
 * vote button unlocks once N is above zero. Submitting reports N to the RateManager given through
 * Init, then closes the panel.
 */
using GameEvent;
using UnityEngine;
using UnityEngine.UI;

namespace MainMenu
{
    public class RatePopupManager : MonoBehaviour
    {
        public GameObject[] points;
        public CanvasGroup buttonVote;
        private RateManager rateManager;
        public Slider slider;
        private int point = 0;
        public int Point
        {
            get => point; set
            {
                point = value;
                // At 0 the vote button is half transparent and ignores clicks, so a zero rating
                // can't be submitted.
                buttonVote.alpha = point > 0 ? 1 : 0.5f;
                buttonVote.blocksRaycasts = (point > 0);
            }
        }

        private void OnEnable()
        {
            // Resets on every enable, so each showing starts unrated.
            Point = 0;
        }

        public void RateGame()
        {
            // The cast truncates, so a slider value of 3.7 lights three points.
            var rateResult = (int)slider.value;
            for (var i = 0; i < points.Length; i++)
            {
                points[i].SetActive(i < rateResult);
            }
            Point = rateResult;
        }

        public void RateGame(int rateResult)
        {
            for (var i = 0; i < points.Length; i++)
            {
                points[i].SetActive(i < rateResult);
            }

            Point = rateResult;
        }

        public void SubmitResult()
        {
            if (rateManager != null)
            {
                rateManager.RateGame(point);
            }
            // Closing after a submit also calls NotNow on the manager.
            ClosePanel();
        }

        public void ClosePanel()
        {
            if (rateManager != null)
            {
                rateManager.NotNow();
            }
            EventDispatcherPortal.Dispatch(new ShowUIWithCoverEvent(transform as RectTransform, false, true));
            // Once this object is destroyed, RateManager's cached panel reads as null, so the next
            // showing loads a new one.
            Destroy(gameObject);
        }

        public void Init(RateManager rateManager)
        {
            this.rateManager = rateManager;
        }
    }
}

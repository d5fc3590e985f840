/*
 * Walks the player through levelling up and then powering up a hero by pointing the tutorial
 * finger at a chain of UI anchors, one step per tutorial-done event. Each step method, when it
 * runs, appends the step that should follow to the inherited action list, so the list grows as the
 * tutorial advances rather than being built up front. Find methods hide the pointer and unblock
 * the screen, then use a short named Invoke delay before the matching PointAt method shows the
 * finger. The chain ends by destroying the game object, which lets the base class drop its
 * listener, clear the list and restore the back and tutorial flags.
 */
using UnityEngine;
using System.Collections;
using GameEvent;
using UnityEngine.UI;
using Common;
using GameEvent.Events.Hero;

namespace Tutorial
{
    public class HeroPowerUpTutorial : TutorialController
    {
        protected override void Awake()
        {
            base.Awake();
            // Only the first step is queued here; each later step is appended while an earlier one
            // runs.
            serializeTutAction.Add(FindHeroButton);
        }
        void FindHeroButton()
        {
            tutorialManager.HidePointer();
            screenCoverManager.BlockScreen(false);
            // Invoke finds the method by its string name, so renaming PointAtHeroButton without
            // updating this string stops the tutorial at this step.
            Invoke("PointAtHeroButton", 0.5f);
        }

        void PointAtHeroButton()
        {
            tutorialManager.PointAtAnchor(801, false, 1, 150);
            serializeTutAction.Add(FindLevelUpButton);
        }

        void FindLevelUpButton()
        {
            tutorialManager.HidePointer();
            screenCoverManager.BlockScreen(false);
            Invoke("PointAtLevelUp", 0.7f);
        }

        void PointAtLevelUp()
        {
            tutorialManager.PointAtAnchor(502, false, 4, 150);
            serializeTutAction.Add(Find1stSlotStorage);
        }

        void Find1stSlotStorage()
        {
            tutorialManager.HidePointer();
            screenCoverManager.BlockScreen(false);
            Invoke("PointAtExpStorage", 0.3f);
        }

        void PointAtExpStorage()
        {
            // The finger targets the first child of anchor 503, not the anchor itself.
            RectTransform rect = tutorialManager.GetAnchorWithID(503).GetChild(0).rectTransform();
            if (rect != null)
            {
                tutorialManager.PointAtRectTransform(rect, false, 3, 150);
            }

            // No step is appended here; the coroutine appends the next one once the level-up
            // button becomes usable, so a done event that arrives before then finds no action at
            // currentStep.
            StartCoroutine(DoWaitLevelAvailable());
        }

        IEnumerator DoWaitLevelAvailable()
        {
            // After an initial 0.5 s wait the button is checked every 0.1 s; while it stays
            // non-interactable the coroutine keeps waiting and the tutorial does not advance.
            yield return CommonStaticFields.WaitForSeconds(0.5f);
            Button levelUpButton = tutorialManager.GetAnchorWithID(504).GetComponent<Button>();
            while (!levelUpButton.interactable)
            {
                yield return CommonStaticFields.WaitForSeconds(0.1f);
            }

            tutorialManager.PointAtAnchor(504, false, 3, 150);
            serializeTutAction.Add(FindConfirmHeroLevelUpButton);
        }

        void FindConfirmHeroLevelUpButton()
        {
            tutorialManager.HidePointer();
            screenCoverManager.BlockScreen(false);
            // Appended with no delay, so the close-panel pointer appears on the very next done
            // event.
            serializeTutAction.Add(PointAtCloseHeroLevelUpPanel);
        }

        void PointAtCloseHeroLevelUpPanel()
        {
            tutorialManager.PointAtAnchor(505, false, 3, 150);
            serializeTutAction.Add(PointAtPowerUpButton);
        }

        void PointAtPowerUpButton()
        {
            tutorialManager.PointAtAnchor(506, false, 3, 150);
            serializeTutAction.Add(() =>
           {
               tutorialManager.HidePointer();
               Invoke("PointAtUpgradeHeroButton", 0.2f);
           });
        }

        void PointAtUpgradeHeroButton()
        {
            tutorialManager.HidePointer();
            // The upgrade anchor may not exist yet; the method reschedules itself every 0.2 s
            // until it does, and only then points at it and appends its follow-up steps.
            if (tutorialManager.GetAnchorWithID(507) == null)
            {
                Invoke("PointAtUpgradeHeroButton", 0.2f);
                return;
            }
            tutorialManager.PointAtAnchor(507, false, 3, 150);
            // Two steps are appended at once: the next done event runs this lambda, and the one
            // after that runs PointAtBackInventoryButton.
            serializeTutAction.Add(() =>
           {
               screenCoverManager.BlockScreen(false);
               // Game events are switched off for 4 seconds; PointAtBackInventoryButton also
               // switches them back on, so whichever runs first restores them.
               GameEventSystem.Enable = false;
               tutorialManager.HidePointer();
               Invoke("EnableEventSystem", 4f);
           });
            serializeTutAction.Add(PointAtBackInventoryButton);
        }

        void EnableEventSystem()
        {
            GameEventSystem.Enable = true;
        }

        void PointAtBackInventoryButton()
        {
            eventDispatcher.Dispatch(new TutorialClearStepsEvent(TutorialType.PowerUpHero));
            tutorialManager.TutFinger.FixAnchor();
            tutorialManager.PointAtAnchor(508, false, 3, 150);
            GameEventSystem.Enable = true;
            serializeTutAction.Add(FindTutorialButton);
        }

        void FindTutorialButton()
        {
            tutorialManager.HidePointer();
            screenCoverManager.BlockScreen(false);
            Invoke("PointAtTutorialButton", 0.3f);
        }

        void PointAtTutorialButton()
        {
            tutorialManager.PointAtAnchor(509, false, 5, 150);
            serializeTutAction.Add(FindClaimRewardButton);
        }

        void FindClaimRewardButton()
        {
            tutorialManager.HidePointer();
            Invoke("PointAtClaimRewardButton", 0.15f);
        }

        void PointAtClaimRewardButton()
        {
            // Pointing at anchor 510 and then, in the same step, hiding the pointer and disabling
            // the cover leaves the claim button uncovered; the next done event destroys the
            // controller.
            tutorialManager.PointAtAnchor(510, false, 3, 0);
            screenCoverManager.DisableCoverCanvas();
            tutorialManager.HidePointer();
            serializeTutAction.Add(DestroyTutController);
        }

        void PointAtGoNowButton()
        {
            tutorialManager.PointAtAnchor(123, false, 3, 0);
            tutorialManager.HidePointer();
            DestroyImmediate(gameObject);
        }

        void DestroyTutController()
        {
            screenCoverManager.DisableCoverCanvas();
            tutorialManager.HidePointer();
            // DestroyImmediate removes the object at once and triggers the base OnDestroy, which
            // removes the done-event listener and clears the action list.
            DestroyImmediate(gameObject);
        }
    }
}

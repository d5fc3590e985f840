/*
 * Guides the player to a newly obtained hero: assigning it, opening a skill, starting and
 * cancelling a skill upgrade, going back to the inventory, and finally to a tutorial reward. Like
 * the other controllers, each step appends its successor to the inherited action list when it
 * runs, and named Invoke calls add short delays between hiding the finger and pointing again. Two
 * coroutines poll the UI instead: one waits for the assign button to become interactable, the
 * other for the world map button to exist. The match-result handler, guarded by isGameover,
 * unsubscribes itself on the first win or loss and clears this tutorial's steps.
 */
using UnityEngine;
using System.Collections;
using GameEvent;
using UnityEngine.UI;
using MainMenu;
using Database;
using Common;
using Gameplay;
using GameEvent.Events.Hero;

namespace Tutorial
{
    public class NewHeroTutorial : TutorialController
    {
        protected override void Awake()
        {
            base.Awake();

            // The first step only hides the pointer and unblocks the screen; the hero button is
            // pointed at half a second later.
            serializeTutAction.Add(() =>
           {
               tutorialManager.HidePointer();
               screenCoverManager.BlockScreen(false);
               Invoke("PointAtHeroButton", 0.5f);
           });
        }

        void PointAtHeroButton()
        {
            tutorialManager.PointAtAnchor(801, false, 1, 150);
            serializeTutAction.Add(() =>
           {
               tutorialManager.HidePointer();
               screenCoverManager.BlockScreen(false);
               Invoke("PointAtTheNewHero", 0.5f);
           });
        }

        void PointAtTheNewHero()
        {
            // The scroll index of hero Seven selects which child of anchor 902 to point at; for
            // example, an index of 2 needs at least three children to pass the check below.
            int index = HeroUiManager.Instance.GetHeroScrollIndex(Hero.Data.HeroId.Seven);
            RectTransform heroID = tutorialManager.GetAnchorWithID(902);
            if (heroID != null && heroID.childCount > index)
            {
                tutorialManager.PointAtRectTransform(tutorialManager.GetAnchorWithID(902).GetChild(index).rectTransform(), false, 3, 150);
                // The next step is appended by the coroutine, not here.
                StartCoroutine(WaitUntilAssignAvailable());
            }
            else
            {
                // If the list anchor is missing or has too few children, the new-hero steps are
                // cleared and the controller destroys itself, ending the tutorial early.
                eventDispatcher.Dispatch(new TutorialClearStepsEvent(TutorialType.NewHero));
                DestroyTutController();
            }
        }

        IEnumerator WaitUntilAssignAvailable()
        {
            Button buttonAssign = tutorialManager.GetAnchorWithID(903).GetComponent<Button>();
            // IsInteractable also takes parent CanvasGroup settings into account, unlike the
            // interactable field; the loop checks every 0.1 s and keeps waiting while the button
            // stays disabled.
            while (!buttonAssign.IsInteractable())
            {
                yield return CommonStaticFields.WaitForSeconds(0.1f);
            }

            tutorialManager.PointAtAnchor(903, false, 3, 150);
            serializeTutAction.Add(PointAtASkillButton);
        }

        void PointAtASkillButton()
        {
            tutorialManager.PointAtAnchor(904, false, 3, 150);
            serializeTutAction.Add(() =>
           {
               tutorialManager.HidePointer();
               // Here the cover canvas is disabled, not just unblocked, before the upgrade-skill
               // pointer appears.
               screenCoverManager.DisableCoverCanvas();
               Invoke("PointAtUpgradeSkill", 0.5f);
           });
        }

        void PointAtUpgradeSkill()
        {
            tutorialManager.PointAtAnchor(905, false, 3, 150);
            serializeTutAction.Add(PointAtCancelUpgradeSkill);
        }

        void PointAtCancelUpgradeSkill()
        {
            tutorialManager.PointAtAnchor(906, false, 3, 150);
            serializeTutAction.Add(PointAtBackInventoryButton);
        }

        void PointAtBackInventoryButton()
        {
            tutorialManager.PointAtAnchor(508, false, 3, 150);
            serializeTutAction.Add(() =>
          {
              tutorialManager.HidePointer();
              screenCoverManager.BlockScreen(false);
              Invoke("PointAtTutorialButton", 0.5f);
          });
        }

        void PointAtCampainButton()
        {
            tutorialManager.PointAtAnchor(2, false, 7, 150);
            serializeTutAction.Add(() =>
           {
               screenCoverManager.BlockScreen(false);
               Invoke("PointAtStage13", 0.5f);
           });
        }

        void PointAtStage13()
        {
            tutorialManager.PointAtAnchor(907, false, 3, 150);
            serializeTutAction.Add(() =>
           {
               tutorialManager.HidePointer();
               screenCoverManager.BlockScreen(false);
               Invoke("PointAtStartButton", 0.5f);
           });
        }

        void PointAtStartButton()
        {
            tutorialManager.PointAtAnchor(4, false, 7, 150);
            serializeTutAction.Add(() =>
           {
               tutorialManager.HidePointer();
               screenCoverManager.DisableCoverCanvas();
               Invoke("WaitUntillGameover", 1f);
           });
        }

        /// <summary>
        /// Set on the first win or loss so that a repeated result event in the same match is
        /// handled only once.
        /// </summary>
        bool isGameover;
        void WaitUntillGameover()
        {

            // The handler unsubscribes itself on the first win or loss, so this subscription
            // covers one match.
            Gameplay.GameplayManager.Instance.gameEvent += Instance_gameEvent;
            // Anchor 21's object is deactivated while waiting for the match result.
            tutorialManager.GetAnchorWithID(21).gameObject.SetActive(false);
        }

        private void Instance_gameEvent(EGameplayEvents gameEvent)
        {
            switch (gameEvent)
            {
                case EGameplayEvents.AllyWin:
                case EGameplayEvents.AllyLose:
                    if (isGameover)
                    {
                        return;
                    }

                    isGameover = true;
                    Gameplay.GameplayManager.Instance.gameEvent -= Instance_gameEvent;
                    // The world map button may not exist yet, so a coroutine polls for it; the
                    // clear-steps event is sent whether the match was won or lost.
                    StartCoroutine(DoFindWorldMapButtonCoroutine());
                    eventDispatcher.Dispatch(new TutorialClearStepsEvent(TutorialType.NewHero));
                    break;
            }
        }

        IEnumerator DoFindWorldMapButtonCoroutine()
        {
            // Checks every 0.2 s until anchor 17 exists, then points at it and appends the next
            // step.
            while (tutorialManager.GetAnchorWithID(17) == null)
            {
                yield return CommonStaticFields.WaitForSeconds(0.2f);
            }

            tutorialManager.PointAtAnchor(17, false, 1, 150);
            serializeTutAction.Add(() =>
          {
              tutorialManager.HidePointer();
              screenCoverManager.BlockScreen(false);
              Invoke("PointAtTutorialButton", 0.5f);
          });
        }

        void PointAtTutorialButton()
        {
            tutorialManager.PointAtAnchor(908, false, 5, 150);
            serializeTutAction.Add(() =>
           {
               tutorialManager.HidePointer();
               Invoke("PointAtClaimRewardButton", 0.15f);
           });
        }

        void PointAtClaimRewardButton()
        {
            // The cover is disabled and the pointer hidden right after pointing, in the same step.
            tutorialManager.PointAtAnchor(510, false, 3, 0);
            screenCoverManager.DisableCoverCanvas();
            tutorialManager.HidePointer();
            // Two steps are appended: the next done event only hides the pointer, and the one
            // after destroys the controller.
            serializeTutAction.Add(GetCreepUnlockedTutorial);
            serializeTutAction.Add(DestroyTutController);
        }

        void GetCreepUnlockedTutorial()
        {
            tutorialManager.HidePointer();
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
            // Destroying at once runs the base OnDestroy, which removes the done listener, clears
            // the steps and restores the back-button and tutorial flags.
            DestroyImmediate(gameObject);
        }
    }
}

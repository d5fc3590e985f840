/*
 * Takes the player from the village or map screen to a campaign stage, through one or two matches,
 * and finally to the tutorial reward. The first step reads MainMenuManager.currentScreen to pick
 * the entry point, and later steps are appended one at a time as each runs, with named Invoke
 * delays between them. The isPassedStage15 flag, set from the star count on the stage screen or
 * after the first win, decides whether a win leads to another match through the next map button or
 * to the world map and the reward. isGameover stops a match result from being handled twice and is
 * reset whenever the start button is pointed at.
 */
using UnityEngine;
using System.Collections;
using GameEvent;
using UnityEngine.UI;
using MainMenu;
using Database;
using Common;
using Gameplay;

namespace Tutorial
{
    public class Pass6thStageTutorial : TutorialController
    {
        /// <summary>
        /// False until the stage counts as passed; it picks the route after the stage screen and
        /// after a win.
        /// </summary>
        bool isPassedStage15;
        protected override void Awake()
        {
            base.Awake();
            serializeTutAction.Add(() =>
            {
                // On any screen other than Village or Maps nothing is scheduled and no step is
                // appended, so the tutorial does not advance.
                switch (MainMenuManager.currentScreen)
                {
                    case ScreenMainMenu.Village:
                        Invoke("PointAtCampainButton", 0.5f);
                        break;
                    case ScreenMainMenu.Maps:
                        Invoke("PointAtStage15", 0.5f);
                        break;
                }
            });
        }

        void PointAtCampainButton()
        {
            tutorialManager.PointAtAnchor(2, false, 7, 150);
            serializeTutAction.Add(() =>
            {
                screenCoverManager.BlockScreen(false);
                Invoke("SelectCampaignMode", 0.5f);
            });
        }

        void SelectCampaignMode()
        {
            tutorialManager.PointAtAnchor(102, false, 3, 150);
            serializeTutAction.Add(() =>
            {
                screenCoverManager.BlockScreen(false);
                Invoke("PointAtStage15", 0.5f);
            });
        }


        void PointAtStage15()
        {
            tutorialManager.PointAtAnchor(1001, false, 3, 150);
            serializeTutAction.Add(() =>
            {
                tutorialManager.HidePointer();
                screenCoverManager.BlockScreen(false);

                // If GetStar(4) returns zero, the player goes straight to the start button; any
                // stars mark the stage as passed and point at the next-stage button first.
                if (DatabaseManager.Instance.MapDatabaseManager.GetStar(4) == 0)
                {
                    Invoke("PointAtStartButton", 0.5f);
                }
                else
                {
                    isPassedStage15 = true;
                    Invoke("PointAtNextStageButton", 0.5f);
                }
            });
        }

        void PointAtStartButton()
        {
            // Reset here because the start button can be reached twice, once before each match.
            isGameover = false;
            tutorialManager.PointAtAnchor(4, false, 7, 150);
            serializeTutAction.Add(() =>
            {
                tutorialManager.HidePointer();
                // WaitUntillGameover runs one second later and subscribes to the match result.
                Invoke("WaitUntillGameover", 1f);
            });
        }

        void PointAtNextStageButton()
        {
            tutorialManager.PointAtAnchor(1004, false, 3, 150);
            serializeTutAction.Add(() =>
            {
                tutorialManager.HidePointer();
                screenCoverManager.BlockScreen(false);
                Invoke("PointAtStartButton", 0.5f);
            });
        }

        bool isGameover;
        void WaitUntillGameover()
        {
            // The null checks let this delayed call run even when a manager is missing; the
            // subscription at the end is still made.
            if (tutorialManager != null)
            {
                var findingAnchor = tutorialManager.GetAnchorWithID(21);
                if (findingAnchor != null)
                {
                    findingAnchor.gameObject.SetActive(false);
                }
                tutorialManager.HidePointer();
            }
            if (screenCoverManager != null)
            {
                screenCoverManager.DisableCoverCanvas();
            }
            // Each subscription is paired with an unsubscribe in the handler on the first win or
            // loss.
            Gameplay.GameplayManager.Instance.gameEvent += Instance_gameEvent;
        }

        private void Instance_gameEvent(EGameplayEvents gameEvent)
        {
            switch (gameEvent)
            {
                case EGameplayEvents.AllyWin:
                    if (isGameover)
                    {
                        return;
                    }

                    isGameover = true;
                    // Example: with zero stars, the first win points at the next map button and
                    // sets isPassedStage15, the start button is pointed at again, and the second
                    // win goes to the world map and clears the Win16 steps.
                    if (!isPassedStage15)
                    {
                        StartCoroutine(DoFindNextMapButtonCoroutine());
                        isPassedStage15 = true;
                    }
                    else
                    {
                        StartCoroutine(DoFindWorldMapButtonCoroutine());
                        eventDispatcher.Dispatch(new TutorialClearStepsEvent(TutorialType.Win16));
                    }

                    // Unsubscribing after each win lets WaitUntillGameover subscribe again for the
                    // next match without adding the handler twice.
                    Gameplay.GameplayManager.Instance.gameEvent -= Instance_gameEvent;
                    break;
                case EGameplayEvents.AllyLose:
                    if (isGameover)
                    {
                        return;
                    }

                    isGameover = true;
                    Gameplay.GameplayManager.Instance.gameEvent -= Instance_gameEvent;
                    // A loss ends the tutorial by destroying the controller; no clear-steps event
                    // is sent.
                    DestroyImmediate(gameObject);
                    break;
            }
        }

        IEnumerator DoFindNextMapButtonCoroutine()
        {
            // Both coroutines check every 0.2 s for their anchor, then point at it and append the
            // next step.
            while (tutorialManager.GetAnchorWithID(1002) == null)
            {
                yield return CommonStaticFields.WaitForSeconds(0.2f);
            }

            tutorialManager.PointAtAnchor(1002, false, 1, 150);
            serializeTutAction.Add(() =>
            {
                tutorialManager.HidePointer();
                screenCoverManager.BlockScreen(false);
                Invoke("PointAtStartButton", 0.5f);
            });
        }

        IEnumerator DoFindWorldMapButtonCoroutine()
        {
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
            tutorialManager.PointAtAnchor(1003, false, 5, 150);
            serializeTutAction.Add(() =>
            {
                tutorialManager.HidePointer();
                Invoke("PointAtClaimRewardButton", 0.15f);
            });
        }

        void PointAtClaimRewardButton()
        {
            tutorialManager.PointAtAnchor(510, false, 3, 0);
            screenCoverManager.DisableCoverCanvas();
            tutorialManager.HidePointer();
            // The final appended step hides the pointer and destroys the controller, which runs
            // the base cleanup.
            serializeTutAction.Add(() =>
            {
                tutorialManager.HidePointer();
                DestroyImmediate(this.gameObject);
            });
        }
    }
}

/*
 * Points the player through the daily boss button, team setup and the start of a boss fight, then
 * records the boss-mode tutorial as complete. It clears this tutorial's queued steps as soon as it
 * wakes and, unlike the base controller, leaves IsForceByTutorial off and does not keep itself
 * across scene loads. If the boss button's anchor cannot be found, or the lookup throws, the
 * tutorial ends at once.
 */
using UnityEngine;
using GameEvent;
using UnityEngine.UI;

namespace Tutorial
{
    public class UnlockBossModeTutorial : TutorialController
    {
        protected override void Awake()
        {
            base.Awake();
            serializeTutAction.Add(FindDailyBossButton);
            // The clear-steps event is sent at startup, before the first step runs.
            eventDispatcher.Dispatch(new TutorialClearStepsEvent(TutorialType.UnlockBossMode));
        }

        protected override void OnEnable()
        {
            // Base OnEnable is not called, so DontDestroyOnLoad is skipped and IsForceByTutorial
            // stays off.
            ApplicationHandler.IsForceByTutorial = false;
            ApplicationHandler.IsAllowBack = false;
            eventDispatcher.AddListener<TutorialDoneStateEvent>(HandleOnDoneTutorialState);
            DoStep();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Completion is recorded whenever the object is destroyed, including the early exits
            // through DoneTutBoss.
            tutorialManager.CompleteATutorial(TutorialType.UnlockBossMode);
        }

        void FindDailyBossButton()
        {
            tutorialManager.HidePointer();
            Invoke("PointAtDailyBossButton", 0.3f);
        }

        void PointAtDailyBossButton()
        {
            try
            {
                // If a done event advanced the step during the 0.3 s delay, the pointer is not
                // shown and nothing further is appended.
                if (currentStep != 0)
                {
                    //return not current anchor
                    return;
                }

                var findingAnchor = tutorialManager.GetAnchorWithID(1101);
                if (findingAnchor != null)
                {
                    // The only step in this tutorial that passes true to BlockScreen.
                    screenCoverManager.BlockScreen(true);
                    tutorialManager.PointAtAnchor(1101, false, 3, 200);
                    serializeTutAction.Add(FindTeamUpButton);
                }
                else
                {
                    DoneTutBoss();
                }
            }
            catch (System.Exception)
            {
                // Any exception while finding or pointing at the boss button ends the tutorial.
                DoneTutBoss();
            }
        }
       
        void FindTeamUpButton()
        {
            screenCoverManager.BlockScreen(false);
            tutorialManager.HidePointer();
            Invoke("PointAtTeamUpButton", 0.5f);
        }

        void PointAtTeamUpButton()
        {
            tutorialManager.PointAtAnchor(1102, false, 1, 0);
            serializeTutAction.Add(FindAutoSetTeamButton);
        }

        void FindAutoSetTeamButton()
        {
            tutorialManager.HidePointer();
            Invoke("PointAtAutoSetTeamButton", 0.3f);
        }

        void PointAtAutoSetTeamButton()
        {
            tutorialManager.PointAtAnchor(1103, false, 3, 0);
            serializeTutAction.Add(FindCloseTeamUpPanelButton);
        }

        void FindCloseTeamUpPanelButton()
        {
            tutorialManager.HidePointer();
            Invoke("PointAtCloseTeamUpPanel", 0.2f);
        }

        void PointAtCloseTeamUpPanel()
        {
            tutorialManager.PointAtAnchor(1104, false, 5, 0);
            serializeTutAction.Add(FindStartButton);
        }

        void FindStartButton()
        {
            tutorialManager.HidePointer();
            Invoke("PointAtStartBossFight", 0.2f);
        }

        void PointAtStartBossFight()
        {
            tutorialManager.PointAtAnchor(1105, false, 1, 0);
            screenCoverManager.DisableCoverCanvas();
            serializeTutAction.Add(DoneTutBoss);
            // Completion is recorded here before the final done event, and again by OnDestroy.
            tutorialManager.CompleteATutorial(TutorialType.UnlockBossMode); 
        }

        void DoneTutBoss()
        {
            tutorialManager.ResetLastAnchor();
            tutorialManager.HidePointer();
            screenCoverManager.DisableCoverCanvas();
            // Destroy, unlike DestroyImmediate in the other controllers, removes the object at the
            // end of the frame; OnDestroy then restores the flags and records completion.
            Destroy(gameObject);
        }
    }
}

/*
 * Teaches creep use: it points at the army button, at the sword creep in the creep grid, at the
 * party-up and back buttons, and then at the tutorial and reward buttons. Most steps append their
 * successor when they run, with named Invoke delays between hiding and pointing. Selecting a creep
 * is detected through a CreepIconClickedEvent listener instead, which appends the next step itself
 * on the first click. A match-result handler guarded by isGameover unsubscribes on the first win
 * or loss, clears this tutorial's steps and waits for the world map button.
 */
using UnityEngine;
using System.Collections;
using GameEvent;
using UnityEngine.UI;
using MainMenu;
using GameEvent.Events.Creep;
using Database;
using Common;
using Gameplay;
using Hero.Data;
using CreepSystem.Models;

namespace Tutorial
{
    public class UseCreepTutorial : TutorialController
    {
        protected override void Awake()
        {
            base.Awake();

            serializeTutAction.Add(() =>
            {
                tutorialManager.HidePointer();
                screenCoverManager.BlockScreen(false);
                Invoke("PointAtArmyButton", 0.5f);
            });
        }

        void PointAtArmyButton()
        {
            tutorialManager.PointAtAnchor(401, false, 1, 150);
            serializeTutAction.Add(() =>
            {
                tutorialManager.HidePointer();
                screenCoverManager.BlockScreen(false);
                Invoke("SelectTheFistArmy", 0.5f);
            });
        }

        void SelectTheFistArmy()
        {
            // The sword's index in the creep grid picks the child of anchor 402 to point at; for
            // example, index 0 targets the first child. The grid manager is found with
            // FindObjectOfType, which searches the loaded scenes.
            int swordIndex = GameObject.FindObjectOfType<CreepGridUiManager>().GetCreepIndex(CreepId.Sword);
            RectTransform parent = tutorialManager.GetAnchorWithID(402);
            RectTransform rt = parent.GetChild(swordIndex).rectTransform();
            tutorialManager.PointAtRectTransform(rt, false, 3, 150);
            // No step is appended here; moving on depends on a creep icon click rather than on a
            // done event.
            eventDispatcher.AddListener<GameEvent.Events.Creep.CreepIconClickedEvent>(CreepIconClickedHandler);
        }

        void CreepIconClickedHandler(CreepIconClickedEvent @event)
        {
            PointAtPartyUpButton();
            // Any creep icon click counts, not only the sword's; removing the listener after the
            // first click keeps later clicks from appending the party-up steps again.
            eventDispatcher.RemoveListener<CreepIconClickedEvent>(CreepIconClickedHandler);
        }

        void PointAtPartyUpButton()
        {
            tutorialManager.PointAtAnchor(403, false, 7, 150);
            serializeTutAction.Add(PointAtBackButton);
        }

        void PointAtBackButton()
        {
            // The creep steps are cleared as soon as the back-button step runs, before the
            // tutorial and reward steps.
            eventDispatcher.Dispatch(new TutorialClearStepsEvent(TutorialType.UseCreep));
            tutorialManager.PointAtAnchor(404, false, 3, 150);
            serializeTutAction.Add(() =>
           {
               tutorialManager.HidePointer();
               Invoke("PointAtTutorialButton", 0.5f);
           });
        }

        void PointAtCampainButton()
        {
            tutorialManager.PointAtAnchor(2, false, 7, 150);
            serializeTutAction.Add(() =>
            {
                screenCoverManager.BlockScreen(false);
                Invoke("PointAtStage14", 0.5f);
            });
        }

        void PointAtStage14()
        {
            tutorialManager.PointAtAnchor(405, false, 3, 150);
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
        /// Guards against handling more than one win or loss for the same match.
        /// </summary>
        bool isGameover;
        void WaitUntillGameover()
        {
            // Hides anchor 21's object before subscribing to the match result.
            tutorialManager.GetAnchorWithID(21).gameObject.SetActive(false);
            Gameplay.GameplayManager.Instance.gameEvent += Instance_gameEvent;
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
                    StartCoroutine(DoFindWorldMapButtonCoroutine());
                    // Win and loss are handled the same way: both lead to the world map button and
                    // clear the creep steps.
                    eventDispatcher.Dispatch(new TutorialClearStepsEvent(TutorialType.UseCreep));
                    break;
            }
        }

        IEnumerator DoFindWorldMapButtonCoroutine()
        {
            // Unblocks the screen first, then checks every 0.2 s until anchor 17 exists before
            // pointing at it and appending the next step.
            screenCoverManager.BlockScreen(false);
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
            tutorialManager.PointAtAnchor(406, false, 5, 150);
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
            // Two steps are appended: the next done event just hides the pointer, and the one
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
            // Immediate destruction runs the base OnDestroy cleanup of the listener, the steps and
            // the flags.
            DestroyImmediate(gameObject);
        }
    }
}

/*
 * Runs the first-play tutorial as a numbered step machine. DoStep acts on currentStep, and steps
 * advance either through NextStep or by setting currentStep and calling DoStep again. Step 0 picks
 * an entry point from the active scene, and steps 4 to 12 guide the first battle by hiding
 * gameplay buttons and then revealing and pointing at them. A win or loss jumps to step 13, which
 * waits for the tower map; the last steps finish the tutorial, grant a starter item and destroy
 * this object.
 */
using GameEvent;
using Gameplay;
using MapSystem.UI_Controler.PrepareBattlePanel;
using Managers;
using Managers.Inventory;
using MainMenu;
using System.Collections;
using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Tutorial
{
    public class GetStartTutorial : TutorialController
    {
        [SerializeField]
        private PartyDataGameplay allyData;

        [SerializeField]
        private GameplayParameters gameplayParameters;

        /// <summary>
        /// Set on the first win or loss, so the end-of-battle jump runs only once.
        /// </summary>
        private bool isGameover;

        protected override void DoStep()
        {
            switch (currentStep)
            {
                case 0:
                    // Both auto options are switched off first, whichever entry point is taken
                    // below.
                    gameplayParameters.isAutoOnStart = false;
                    gameplayParameters.isAutoReplayLoop = false;
                    screenCoverManager.BlockScreen(false);
                    var scene = SceneManager.GetActiveScene().name;

                    // The entry point depends on the scene. Home jumps straight to step 4, which
                    // starts the battle. Main Menu goes to step 1 from the Village screen or step
                    // 3 from Maps, and does nothing on any other screen. Any other scene advances
                    // through DoStep0.
                    if (scene == "Home")
                    {
                        currentStep = 4;
                        DoStep();
                    }
                    else if (scene == "Main Menu")
                    {
                        switch (MainMenuManager.currentScreen)
                        {
                            case ScreenMainMenu.Village:
                                NextStep();
                                break;
                            case ScreenMainMenu.Maps:
                                currentStep = 3;
                                DoStep();
                                break;
                        }
                    }
                    else
                    {
                        DoStep0();
                    }

                    break;

                case 1:
                    tutorialManager.HidePointer();
                    screenCoverManager.BlockScreen(false);
                    StartCoroutine(DoStep1());
                    break;

                case 2:
                    tutorialManager.HidePointer();
                    screenCoverManager.BlockScreen(false);
                    // Invoke calls a method by its name after the delay, so renaming
                    // SelectCampaignMode or any other invoked method breaks its step without a
                    // compile error.
                    Invoke("SelectCampaignMode", .5f);
                    break;

                case 3:
                    tutorialManager.HidePointer();
                    screenCoverManager.BlockScreen(false);
                    Invoke("PointAtMap11", .5f);
                    break;

                case 4:
                    tutorialManager.HidePointer();
                    screenCoverManager.BlockScreen(false);
                    Invoke("StartTheFirstGame", .5f);
                    break;

                case 5:
                    tutorialManager.HidePointer();
                    HideButtonsInGameplay();
                    break;

                case 6:
                    // Step 6 both points at the move control and starts watching the ally-enemy
                    // distance, and that distance check is what advances to step 7.
                    tutorialManager.HidePointer();
                    PointAtMoveRight();
                    StartCoroutine(CheckForHeroNearEnemy());
                    break;

                case 7:
                    tutorialManager.HidePointer();
                    DoStep7();
                    break;

                case 8:
                    tutorialManager.HidePointer();
                    // Resetting the nearest ally's scale to one clears any flip or size change
                    // before the ultimate button is revealed two seconds later.
                    var heroTransform = AllyManager.Instance.GetTheNearstTargetableHero(0);
                    heroTransform.localScale = Vector3.one;
                    Invoke("DoStep8", 2);
                    break;

                case 9:
                    tutorialManager.HidePointer();
                    Invoke("DoStep9", 3);
                    // ResetLastAnchor runs right after scheduling, so it happens before DoStep9
                    // fires three seconds later.
                    tutorialManager.ResetLastAnchor();
                    break;

                case 10:
                    tutorialManager.HidePointer();
                    tutorialManager.ResetLastAnchor();
                    Invoke("DoStep10", 1);
                    break;

                case 11:
                    Invoke("DoStep11", 1);
                    break;

                case 12:
                    DoStep12();
                    break;

                case 13:
                    StartCoroutine(WaitForPointAtWorldMap());
                    break;

                case 14:
                    break;

                case 15:
                    break;

                case 16:
                    break;

                case 17:
                    break;

                case 18:
                    break;

                case 19:
                    DoStep19();
                    break;

                case 20:
                    DoStep20();
                    break;

                case 21:
                    Invoke("DoStep21", .5f);
                    break;

                case 22:
                    DoStep22();
                    break;

                case 23:
                    DoStep23();
                    break;
            }
        }

        private void PointAtTouchAndContinue()
        {
            tutorialManager.HidePointer();
            NextStep();
            Debug.Log(currentStep);
        }

        private void PointAtCampain()
        {
            tutorialManager.HidePointer();
            Invoke("DoStep1", .5f);
        }

        private void DoStep0()
        {
            NextStep();
        }

        private IEnumerator DoStep1()
        {
            // Polls every 0.1 seconds until the combo bar anchor is registered. Unity's object
            // truth test is false both for null and for a destroyed object.
            while (!tutorialManager.GetAnchorWithID((int)UIControllerGroup.ComboBarPuzzle))
                yield return CommonStaticFields.WaitForSeconds(.1f);
            screenCoverManager.BlockScreen(false);
            tutorialManager.PointAtAnchor((int)UIControllerGroup.ComboBarPuzzle, false, 7, 150);
        }

        private void SelectCampaignMode()
        {
            screenCoverManager.BlockScreen(true);
            tutorialManager.PointAtAnchor((int)UIControllerGroup.NormalMode, false, 7, 150);
        }

        private void PointAtMap11()
        {
            tutorialManager.PointAtAnchor((int)UIControllerGroup.FirstMap, false, (int)RotateDirection.TopLeft, 150);
        }

        private void StartTheFirstGame()
        {
            if (allyData != null)
            {
                // The first ally's stats are edited on a copy and written back to both the hero
                // and its list slot, which keeps the change even when BaseStats and the list
                // elements are value types. listHeroes must hold at least one hero.
                var ally = allyData.listHeroes[0];
                var temp = ally.BaseStats;
                temp.Health = 10000;
                temp.Damage = 500;
                temp.CritRate = .35f;
                temp.CritDamage = 2;
                temp.EffectReduction = 1;
                temp.HealthRegen = 500;
                ally.BaseStats = temp;
                allyData.listHeroes[0] = ally;
            }
            // If no PanelPrepareBattle is in the scene, no battle is started, but the tutorial
            // still moves on to step 5.
            var ppb = FindObjectOfType<PanelPrepareBattle>();
            if (ppb != null)
            {
                ppb.OnBtnStartClicked();
            }

            currentStep = 5;
            DoStep();
        }

        private void HideButtonsInGameplay()
        {
            screenCoverManager.BlockScreen(false);
            StartCoroutine(HideGameplayButtons());
        }

        private IEnumerator HideGameplayButtons()
        {
            // Waits two frames, then for each gameplay control in a fixed order waits until its
            // anchor exists before hiding it. A control that never registers stalls the rest of
            // the sequence.
            yield return null;
            yield return null;
            while (tutorialManager.GetAnchorWithID((int)UIControllerGroup.PauseButton) == null)
                yield return null;
            tutorialManager.GetAnchorWithID((int)UIControllerGroup.PauseButton).gameObject.SetActive(false);
            while (tutorialManager.GetAnchorWithID((int)UIControllerGroup.TimeScaleUi) == null)
                yield return null;
            tutorialManager.GetAnchorWithID((int)UIControllerGroup.TimeScaleUi).gameObject.SetActive(false);
            while (tutorialManager.GetAnchorWithID((int)UIControllerGroup.UltimateButton) == null)
                yield return null;
            tutorialManager.GetAnchorWithID((int)UIControllerGroup.UltimateButton).gameObject.SetActive(false);
            while (tutorialManager.GetAnchorWithID((int)UIControllerGroup.SpeedButton) == null)
                yield return null;
            tutorialManager.GetAnchorWithID((int)UIControllerGroup.SpeedButton).gameObject.SetActive(false);
            while (tutorialManager.GetAnchorWithID((int)UIControllerGroup.AutoButton) == null)
                yield return null;
            tutorialManager.GetAnchorWithID((int)UIControllerGroup.AutoButton).gameObject.SetActive(false);
            while (tutorialManager.GetAnchorWithID((int)UIControllerGroup.ControlButtons) == null)
                yield return null;
            tutorialManager.GetAnchorWithID((int)UIControllerGroup.ControlButtons).gameObject.SetActive(false);
            while (tutorialManager.GetAnchorWithID((int)UIControllerGroup.InventoryButton) == null)
                yield return null;
            tutorialManager.GetAnchorWithID((int)UIControllerGroup.InventoryButton).gameObject.SetActive(false);
            yield return CommonStaticFields.WaitForSeconds(1.5f);
            // The gameplay event handler is attached only here, after the buttons are hidden, and
            // it is removed again on the first win or loss.
            GameplayManager.Instance.gameEvent += Instance_gameEvent;
            NextStep();
        }

        private void PointAtMoveRight()
        {
            tutorialManager.PointAtAnchor((int)UIControllerGroup.Keyboard, false, 3, 0);
            // Turning off raycast blocking on the tutorial layer lets touches reach the movement
            // controls; step 12 or the end of the battle turns it back on.
            if (tutorialManager.GetAnchorWithID((int)UIControllerGroup.TutorialLayer) != null)
            {
                var canvasGroup = tutorialManager.GetAnchorWithID((int)UIControllerGroup.TutorialLayer).GetComponent<CanvasGroup>();
                canvasGroup.blocksRaycasts = false;
            }
        }

        private void DoStep6()
        {
            StartCoroutine(CheckForHeroNearEnemy());
        }

        private IEnumerator CheckForHeroNearEnemy()
        {
            // The nearest ally and enemy are picked once, and only their x distance is recomputed
            // each frame. With the ally at x 2 and the enemy at x 12, the gap of 10 keeps the loop
            // waiting. Once the ally reaches x 5 the gap of 7 is within 8, and the step advances
            // if the ally's x scale is not negative.
            var allyHeroTrans = AllyManager.Instance.GetTheNearstTargetableHero(0);
            var enemyHeroTrans = EnemyManager.Instance.GetTheNearstTargetableHero(0);
            var distance = Mathf.Abs(allyHeroTrans.position.x - enemyHeroTrans.position.x);
            while (distance > 8f || allyHeroTrans.localScale.x < 0f)
            {
                yield return null;
                distance = Mathf.Abs(allyHeroTrans.position.x - enemyHeroTrans.position.x);
            }
            NextStep();
        }

        private void DoStep7()
        {
            tutorialManager.PointAtAnchor((int)UIControllerGroup.SuperSkillButton, false, 7, 0);
        }

        private void DoStep8()
        {
            var anchor = tutorialManager.GetAnchorWithID((int)UIControllerGroup.UltimateButton);
            if (anchor != null)
            {
                anchor.gameObject.SetActive(true);
                tutorialManager.PointAtAnchor((int)UIControllerGroup.UltimateButton, false, 7, 0);
            }
        }

        private void DoStep9()
        {
            var anchor = tutorialManager.GetAnchorWithID((int)UIControllerGroup.SpeedButton);
            if (anchor != null)
            {
                anchor.gameObject.SetActive(true);
                tutorialManager.PointAtAnchor((int)UIControllerGroup.SpeedButton, false, 7, 0);
            }
        }

        private void DoStep10()
        {
            var anchor = tutorialManager.GetAnchorWithID((int)UIControllerGroup.AutoButton);
            if (anchor != null)
            {
                anchor.gameObject.SetActive(true);
                tutorialManager.PointAtAnchor((int)UIControllerGroup.AutoButton, false, 7, 0);
            }
        }

        private void DoStep11()
        {
            var anchor = tutorialManager.GetAnchorWithID((int)UIControllerGroup.PauseButton);
            if (anchor != null)
            {
                anchor.gameObject.SetActive(true);
                tutorialManager.PointAtAnchor((int)UIControllerGroup.PauseButton, false, 5, 0);
            }
        }

        private void DoStep12()
        {
            tutorialManager.HidePointer();
            // Dispatches a ShowUIWithCoverEvent with no target and the flag set to false, the same
            // form the tower scene uses to close a covered panel.
            eventDispatcher.Dispatch(new ShowUIWithCoverEvent(null, false, true, 230f));
            if (tutorialManager.GetAnchorWithID((int)UIControllerGroup.TutorialLayer) != null)
            {
                var canvasGroup = tutorialManager.GetAnchorWithID((int)UIControllerGroup.TutorialLayer).GetComponent<CanvasGroup>();
                canvasGroup.blocksRaycasts = true;
            }
        }

        private void Instance_gameEvent(EGameplayEvents gameEvent)
        {
            switch (gameEvent)
            {
                case EGameplayEvents.AllyWin:
                case EGameplayEvents.AllyLose:
                    {
                        // Both a win and a loss event can arrive; the flag makes the end sequence
                        // run only once.
                        if (isGameover)
                        {
                            return;
                        }
                        isGameover = true;
                        tutorialManager.HidePointer();
                        // StopAllCoroutines ends pending coroutine waits such as the distance
                        // check, and CancelInvoke drops step delays started with Invoke.
                        StopAllCoroutines();
                        CancelInvoke();
                        if (tutorialManager.GetAnchorWithID((int)UIControllerGroup.TutorialLayer) != null)
                        {
                            var canvasGroup = tutorialManager.GetAnchorWithID((int)UIControllerGroup.TutorialLayer).GetComponent<CanvasGroup>();
                            canvasGroup.blocksRaycasts = true;
                        }
                        // Jumping to 13 starts the wait for the tower map, and that wait then
                        // jumps to step 19.
                        currentStep = 13;
                        DoStep();
                        // Unsubscribes after the jump so later gameplay events no longer reach the
                        // tutorial. The clear event then marks the GetStart steps as done.
                        GameplayManager.Instance.gameEvent -= Instance_gameEvent;
                        eventDispatcher.Dispatch(new TutorialClearStepsEvent(TutorialType.GetStart));
                    }
                    break;
            }
        }

        private void DoStep13()
        {
            GameEventSystem.Enable = false;
            Invoke("NextStep", 5);
        }

        private void DoStep14()
        {
            GameEventSystem.Enable = true;
            tutorialManager.PointAtAnchor((int)UIControllerGroup.RewardBox, true, 4, 150);
        }

        private void DoStep15()
        {
            GameEventSystem.Enable = false;
            tutorialManager.HidePointer();
            NextStep();
        }

        private void DoStep16()
        {
            eventDispatcher.Dispatch(new ShowUIWithCoverEvent(tutorialManager.GetAnchorWithID((int)UIControllerGroup.RewardButton), true, true, 230f));
            Invoke("NextStep", 3);
        }

        private void DoStep17()
        {
            GameEventSystem.Enable = true;
            tutorialManager.PointAtAnchor((int)UIControllerGroup.ButtonToTower, false, 6, 150);
        }

        private IEnumerator WaitForPointAtWorldMap()
        {
            // Polls every 0.15 seconds until the tower map anchor exists, then re-enables the
            // event system and jumps to step 19, which points at the map.
            while (!tutorialManager.GetAnchorWithID((int)UIControllerGroup.TowerMap))
                yield return CommonStaticFields.WaitForSeconds(.15f);
            GameEventSystem.Enable = true;
            currentStep = 19;
            DoStep();
        }

        private void DoStep18()
        {
            GameEventSystem.Enable = false;
            eventDispatcher.Dispatch(new ShowUIWithCoverEvent(tutorialManager.GetAnchorWithID((int)UIControllerGroup.RewardButton), false, true, 230f));
        }

        private void DoStep19()
        {
            tutorialManager.PointAtAnchor((int)UIControllerGroup.TowerMap, true, (int)RotateDirection.None, 150);
        }

        private void DoStep20()
        {
            tutorialManager.HidePointer();
            screenCoverManager.DisableCoverCanvas();
            // Marks the tutorial as complete for tutType and moves straight on to step 21.
            tutorialManager.CompleteATutorial(tutType);
            NextStep();
        }

        private void DoStep21()
        {
            // The item id and quantity are fixed. The item is added and its reward popup published
            // only when the inventory has room; otherwise a toast is shown and no item is granted.
            // This step does not advance the tutorial itself.
            int itemId = 508;
            int itemQuantity = 1;
            if (!InventoryManager.Instance.IsInventoryFull(itemId, itemQuantity))
            {
                InventoryManager.Instance.AddItem(itemId, itemQuantity, true, true);
                MessageBroker.Default.Publish(new GameEvent.Events.Reward.OpenPopupItemReward(itemId, itemQuantity));
            }
            else
            {
                eventDispatcher.Dispatch(new GameEvent.Events.Popup.ShowToastEvent("Your inventory is full!"));
            }
        }

        private void DoStep22()
        {
            tutorialManager.HidePointer();
            screenCoverManager.BlockScreen(false);
            // CompleteATutorial is called again here for the same tutType. The completion is
            // logged to analytics, and the pointer moves to the tutorial button half a second
            // later.
            tutorialManager.CompleteATutorial(tutType);
            Invoke("PointAtTutorialButton", .5f);
            AnalyticsManager.LogCompleteTutorialEvent(TutorialType.GetStart, 1);
        }

        private void PointAtTutorialButton()
        {
            tutorialManager.PointAtAnchor((int)UIControllerGroup.ButtonToTutorial, false, (int)RotateDirection.TopLeft0, 150);
        }

        private void DoStep23()
        {
            tutorialManager.HidePointer();
            screenCoverManager.DisableCoverCanvas();
            // The tutorial object destroys itself immediately, so no later step of this component
            // can run.
            DestroyImmediate(gameObject);
        }

        private void PointAtGoNow()
        {
            tutorialManager.PointAtAnchor((int)UIControllerGroup.ButtonGoNow, false, (int)RotateDirection.TopLeft0, 0);
            tutorialManager.HidePointer();
            DestroyImmediate(gameObject);
        }
    }
}

/*
 * Controls the mode-picker popup and its lock overlays, which are only touched once
 * MapDatabaseManager.GetStar(5) is above zero. Each time the popup is enabled, the UnlockBossMode
 * tutorial state decides the next step. The locks may simply be hidden, or they may first play an
 * unlock animation while the tutorial is selected. ShowBossSelectPanel shows a toast when the same
 * star check fails. Otherwise it selects the tutorial if that is not yet complete.
 */
using System.Collections.Generic;
using GameEvent;
using GameEvent.Events.Popup;
using Spine.Unity;
using UIControlder;
using UnityEngine;

namespace Hero.UI_Controler.Popup
{
    public class ModePickerPopupControler : MonoBehaviour
    {
        [SerializeField] private UpdateScrollSize updateScrollSize;
        [Space(10)] [Header("Lock")] [SerializeField]
        private List<GameObject> lockList;

        /// <summary>
        /// Recalculates the horizontal scroll layout once, after the popup first starts.
        /// </summary>
        private void Start()
        {
            updateScrollSize.UpdateHorizontalLayout();
        }

        private void OnEnable()
        {
            if (!IsAllModeAvailable())
            {
                Debug.Log("Chua vuot qua chuong 1. Khoa tat ca cac Mode tru Campaign");
                return;
            }
            // When a step of the tutorial is already cleared, the done state is sent and the locks
            // are removed without the animation.
            if (!GameSingleton.Instance.TutorialManager.IsCompleteTutorial(Tutorial.TutorialType.UnlockBossMode))
            {
                if (GameSingleton.Instance.TutorialManager.IsClearStepATutorial(Tutorial.TutorialType.UnlockBossMode))
                {
                    Common.Utilities.Singleton<EventDispatcher>.Instance.Dispatch(new TutorialDoneStateEvent(Tutorial.TutorialType.UnlockBossMode));
                    DisableAllLock();
                    return;
                }
                Debug.Log("Bay gio lam tut choi Boss");
                Debug.Log("Co the chay hieu ung mo khoa roi moi vao tutorial");
                // Invoke finds the method by this name string, so renaming DoEffectUnlockAllMode
                // needs this string changed too. The delay is one frame's deltaTime.
                Invoke("DoEffectUnlockAllMode", Time.deltaTime);
                GameSingleton.Instance.TutorialManager.SelectTut(Tutorial.TutorialType.UnlockBossMode);
            }
            else
            {
                DisableAllLock();
            }
        }

        private void DisableAllLock()
        {
            for (int i = 0; i < lockList.Count; i++)
            {
                lockList[i].SetActive(false);
            }
        }

        private void DoEffectUnlockAllMode()
        {
            for (int i = 0; i < lockList.Count; i++)
            {
                DoEffectUnlock(lockList[i].GetComponent<SkeletonGraphic>());
            }
        }

        /// <summary>
        /// Lock objects without a SkeletonGraphic are left as they are. While Die plays once on
        /// track 0, game events and back navigation are disabled, and its completion hides the lock
        /// and enables both again.
        /// </summary>
        private void DoEffectUnlock(SkeletonGraphic anim)
        {
            if (anim != null)
            {
                GameEventSystem.Enable = false;
                ApplicationHandler.IsAllowBack = false;
                var trackEntry = anim.AnimationState.SetAnimation(0, "Die", false);
                trackEntry.Complete += delegate(Spine.TrackEntry entry)
                {
                    anim.gameObject.SetActive(false);
                    GameEventSystem.Enable = true;
                    ApplicationHandler.IsAllowBack = true;
                };
            }
        }

        /// <summary>
        /// Same check as IsBossModeAvailable: stars above zero from GetStar(5).
        /// </summary>
        private bool IsAllModeAvailable()
        {
            return Common.Utilities.Singleton<Database.DatabaseManager>.Instance.MapDatabaseManager.GetStar(5) > 0;
        }

        public void ShowBossSelectPanel()
        {
            if (!IsBossModeAvailable())
            {
                Common.Utilities.Singleton<EventDispatcher>.Instance.Dispatch(new ShowToastEvent(GameSettingManager.GetString("ClearStage1ToUnlock")));
                return;
            }
            var tutorialManager = GameSingleton.Instance.TutorialManager;
            // When test tools are enabled, the tutorial is not selected.
            if (!tutorialManager.IsCompleteTutorial(Tutorial.TutorialType.UnlockBossMode) && !GameSingleton.Instance.EnableTestTools)
            {
                tutorialManager.SelectTut(Tutorial.TutorialType.UnlockBossMode);
            }
        }

        private bool IsBossModeAvailable()
        {
            return Common.Utilities.Singleton<Database.DatabaseManager>.Instance.MapDatabaseManager.GetStar(5) > 0;
        }
    }
}

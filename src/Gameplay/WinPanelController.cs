/*
 * Victory screen shown after a won game. In Awake, a campaign win below three stars stores one
 * more star for the map and reports a per-chapter star quest. Start plays the victory sound and
 * the popup's Move animation, and that animation's event "2" reveals the rewards and buttons.
 * Rewards are listed per game mode, and the floor-based modes also publish a WinFloorEvent. In the
 * campaign, the next medal is previewed.
 */
using System.Collections;
using QuestSystem;
using Spine;
using Spine.Unity;
using Tower.Logic;
using UniRx;
using UnityEngine;

namespace Gameplay
{
    public class WinPanelController : GameOverPanelController
    {
        [SerializeField] private CanvasGroup buttonToMap;
        [SerializeField] private CanvasGroup buttonReplay;
        [SerializeField] private CanvasGroup buttonNextLevel;

        protected override void Awake()
        {
            base.Awake();
            switch(gameplayParameters.GameMode) {
                case GameMode.Campaign:
                    // Raises the stored star count by one, so starLevel 1 saves 2. At starLevel 3
                    // or higher, both the save and the quest report are skipped.
                    if(starLevel < 3)
                    {
                        mapdatbase.SetStar(gameplayParameters.MapID, Mathf.Clamp(starLevel + 1, 0, 3));
                        RecordQuestData();
                    }
                    break;
                case GameMode.WorldBoss: break;
                case GameMode.DailyBoss: break;
                case GameMode.DarkTower: break;
                case GameMode.Arena: break;
                case GameMode.Event: break;
                case GameMode.ARAM_Campaign: break;
                default: break;
            }
        }

        protected override void Start()
        {
            SoundManager.PlaySound(audioGameOver);
            // Plays on track 0 without looping. The reveal is driven by the animation's event, not
            // a timer.
            TrackEntry trackEntry = popUpAnim.AnimationState.SetAnimation(0, "Move", false);
            trackEntry.Event += EntryOpen_Event;
        }

        private void EntryOpen_Event(TrackEntry trackEntry, Spine.Event e)
        {
            switch(e.data.name) {
                case "2":
                    gameReward.SetActive(true);
                    PresentRewardUI();
                    ShowButtonsOnPanel();
                    break;
                default: break;
            }
        }

        

        private void EntryOpen_Complete(TrackEntry trackEntry)
        {
            popUpAnim.AnimationState.SetAnimation(0, "Idle", false);
        }

        protected override void PresentCampainReward()
        {
            base.PresentCampainReward();
            // At three stars there is no next medal to preview.
            if(starLevel == 3) return;

            StartCoroutine(PreviewRewardAtTheNextLevel());
        }

        protected override void PresentListReward()
        {
            // Modes not listed here, such as ARAM_Campaign, show no reward list and skip the base
            // call.
            switch(gameplayParameters.GameMode) {
                case GameMode.Campaign:
                case GameMode.WorldBoss:
                    // rewards must have at least as many entries as ListWinReward, because both
                    // are indexed by i.
                    for(int i = 0; i < gameplayParameters.ListWinReward.Count; i++)
                    {
                        RewardAndGiftStruct reward = gameplayParameters.ListWinReward[i];
                        rewards[i].ShowIcon(reward.rewardID, reward.rewardValue);
                        rewards[i].gameObject.SetActive(true);
                    }
                    base.PresentListReward();
                    break;
                case GameMode.DailyBoss:
                case GameMode.DarkTower:
                case GameMode.Arena:
                case GameMode.Event:
                    for(int i = 0; i < gameplayParameters.ListWinReward.Count; i++)
                    {
                        RewardAndGiftStruct reward = gameplayParameters.ListWinReward[i];
                        rewards[i].ShowIcon(reward.rewardID, reward.rewardValue);
                        rewards[i].gameObject.SetActive(true);
                    }
                    // Published through the UniRx MessageBroker with the floor id. Campaign and
                    // WorldBoss do not publish it.
                    MessageBroker.Default.Publish(new WinFloorEvent(gameplayParameters.FloorId));
                    base.PresentListReward();
                    break;
            }
        }

        /// <summary>
        /// After one second, the medal at the current star level fades in. After another second, if
        /// starLevel is below two, the lock on the following medal fades out; for example,
        /// starLevel 1 unlocks medal 2.
        /// </summary>
        private IEnumerator PreviewRewardAtTheNextLevel()
        {
            yield return CommonStaticFields.WaitForSeconds(1f);
            medalRewards[starLevel].FadeInCompletedMedal();

            yield return CommonStaticFields.WaitForSeconds(1f);
            if(starLevel < 2)
            {
                
                medalRewards[starLevel + 1].FadeOutLockSign();
            }
        }
        private void ShowButtonsOnPanel()
        {
            buttonReplay.gameObject.SetActive(true);
            buttonToMap.gameObject.SetActive(true);

            // Only Campaign shows the next-level button and turns on auto replay. Other modes get
            // only the replay and map buttons.
            switch(gameplayParameters.GameMode) {
                case GameMode.Campaign:
                    int mapId = mapdatbase.GetNextMapId(gameplayParameters.MapID, false);
                    // When GetNextMapId returns -1, the next-level button is still shown, but at
                    // half alpha and without taking clicks.
                    if(mapId == -1)
                    {
                        buttonNextLevel.alpha = 0.5f;
                        buttonNextLevel.blocksRaycasts = false;
                    }
                    buttonNextLevel.gameObject.SetActive(true);
                    gameplayManager.AutoReplay(true);
                    break;
                
            }
        }
        private void RecordQuestData()
        {
            int stageID = mapdatbase.GetStageByMapId(gameplayParameters.MapID);
            // Stage ids 0 through 9 map to StarChap1 through StarChap10, each reporting one star.
            // Any other id is logged as an error.
            switch(stageID) {
                case 0:
                    eventDispatcher.Dispatch(new ReportQuestDataEvent(EQuestType.StarChap1, 1));
                    break;
                case 1:
                    eventDispatcher.Dispatch(new ReportQuestDataEvent(EQuestType.StarChap2, 1));
                    break;
                case 2:
                    eventDispatcher.Dispatch(new ReportQuestDataEvent(EQuestType.StarChap3, 1));
                    break;
                case 3:
                    eventDispatcher.Dispatch(new ReportQuestDataEvent(EQuestType.StarChap4, 1));
                    break;
                case 4:
                    eventDispatcher.Dispatch(new ReportQuestDataEvent(EQuestType.StarChap5, 1));
                    break;
                case 5:
                    eventDispatcher.Dispatch(new ReportQuestDataEvent(EQuestType.StarChap6, 1));
                    break;
                case 6:
                    eventDispatcher.Dispatch(new ReportQuestDataEvent(EQuestType.StarChap7, 1));
                    break;
                case 7:
                    eventDispatcher.Dispatch(new ReportQuestDataEvent(EQuestType.StarChap8, 1));
                    break;
                case 8:
                    eventDispatcher.Dispatch(new ReportQuestDataEvent(EQuestType.StarChap9, 1));
                    break;
                case 9:
                    eventDispatcher.Dispatch(new ReportQuestDataEvent(EQuestType.StarChap10, 1));
                    break;
                default:
                    Debug.LogError("Wrong Stage ID !!!! " + stageID);
                    break;
            }
        }
    }
}

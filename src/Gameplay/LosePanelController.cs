/*
 * Runs the loss panel. Start plays the game-over sound and the Spine "Move" animation. When that
 * animation fires its event named "2", the replay and map buttons appear and, outside DailyBoss
 * and Event modes, the reward block is shown. Rewards are the lose-reward list drawn into the
 * rewards slots in order, plus the base campaign reward in Campaign mode. In Campaign the
 * last-level button is shown, but dimmed and unclickable when there is no earlier map with stars,
 * and auto replay is turned off.
 */
using Common.Utilities;
using Database;
using Spine;
using Spine.Unity;
using UnityEngine;
using PlayerData;
using Services;
using GameConfigs;

namespace Gameplay
{
    public class LosePanelController : GameOverPanelController
    {
        #region Members

        [SerializeField]
        private CanvasGroup buttonToMap;
        [SerializeField]
        private CanvasGroup buttonLastLevel;
        [SerializeField]
        private CanvasGroup buttonReplay;

        #endregion

        #region Methods

        /// <summary>
        /// Does not call base.Start; the event handler is attached to this one track entry only.
        /// </summary>
        protected override void Start()
        {
            SoundManager.PlaySound(audioGameOver);

            TrackEntry trackEntry = popUpAnim.AnimationState.SetAnimation(0, "Move", false);
            trackEntry.Event += EntryOpen_Event;
        }

        void EntryOpen_Event(Spine.TrackEntry trackEntry, Spine.Event e)
        {
            // Only the Spine event named "2" is acted on; any other event passes through.
            switch (e.data.name)
            {
                case "2":
                    ShowButtonsOnPanel();
                    if (gameplayParameters.GameMode != GameMode.DailyBoss && gameplayParameters.GameMode != GameMode.Event)
                    {                        
                        gameReward.SetActive(true);
                        PresentRewardUI();
                    }                    
                    break;
            }
        }

        /// <summary>
        /// Same play-count rule as the pop-up manager's ShowAds, with the count and threshold
        /// written to the log.
        /// </summary>
        private void ShowAds()
        {
            if (gameplayParameters.isAutoReplayLoop || gameplayParameters.GameMode != GameMode.Campaign ||
                gameplayParameters.MapID < UnityAdsManager.AdsEndGameMapID)
                return;

            Singleton<PlayerManager>.Instance.AddPlayCountValue(1);

            int currentPlayCount = Singleton<PlayerManager>.Instance.GetUserPlayCountValue();
            int playCountThreshhold = Singleton<GameConfigManager>.Instance.PlayCount;

            Debug.Log("current playcount: " + currentPlayCount);
            Debug.Log("playCountThreshhold : " + playCountThreshhold);

            if (currentPlayCount >= playCountThreshhold)
            {
                if (UnityAdsManager.IsAvailable("Game_Over"))
                {
                    Time.timeScale = 0f;
                    GameEventSystem.Enable = false;
                    UnityAdsManager.ShowUnityAds("Game_Over",
                    () =>
                    {
                        currentPlayCount = 0;
                        Singleton<PlayerManager>.Instance.SetPlayCountValue(0);
                        Time.timeScale = 1f;
                        GameEventSystem.Enable = true;
                    },
                    () =>
                    {
                        Time.timeScale = 1f;
                        GameEventSystem.Enable = true;
                    }
                    );
                }
                else
                {
                    Debug.Log("No Ads Available");
                }
            }
        }

        /// <summary>
        /// Switches to Idle and shows rewards and buttons without the DailyBoss/Event check that
        /// the event path makes.
        /// </summary>
        private void EntryOpen_Complete(Spine.TrackEntry trackEntry)
        {
            popUpAnim.AnimationState.SetAnimation(0, "Idle", false);
            //Show Reward
            PresentRewardUI();
            ShowButtonsOnPanel();
        }

        public override void PresentRewardUI()
        {
            PresentListReward();

            switch (gameplayParameters.GameMode)
            {
                case GameMode.Campaign:
                    PresentCampainReward();
                    break;
            }
        }

        /// <summary>
        /// Fills slot i from lose reward i, so rewards needs at least as many slots as
        /// ListLoseReward has entries or the indexing throws.
        /// </summary>
        protected override void PresentListReward()
        {
            for (int count = 0; count < gameplayParameters.ListLoseReward.Count; count++)
            {
                RewardAndGiftStruct reward = gameplayParameters.ListLoseReward[count];

                rewards[count].ShowIcon(reward.rewardID, reward.rewardValue);
                rewards[count].gameObject.SetActive(true);
            }

            base.PresentListReward();
        }

        protected override void PresentCampainReward()
        {
            base.PresentCampainReward();
        }

        /// <summary>
        /// Replay and map buttons appear in every mode; the rest applies to Campaign only.
        /// </summary>
        private void ShowButtonsOnPanel()
        {
            buttonReplay.gameObject.SetActive(true);
            buttonToMap.gameObject.SetActive(true);

            switch (gameplayParameters.GameMode)
            {
                case GameMode.Campaign:
                    int previousMapId = mapdatbase.GetPreviousMapId(gameplayParameters.MapID, false);
                    int star = mapdatbase.GetStar(previousMapId);

                    // Example: MapID 5 whose previous map has 0 stars gets the button at half
                    // alpha with raycasts off; a MapID of 0 or less, or a previous id of -1, does
                    // the same.
                    if (gameplayParameters.MapID <= 0 || (previousMapId == -1 || star <= 0))
                    {
                        buttonLastLevel.alpha = 0.5f;
                        buttonLastLevel.blocksRaycasts = false;
                    }

                    buttonLastLevel.gameObject.SetActive(true);
                    // Turns auto replay off after a Campaign loss.
                    gameplayManager.AutoReplay(false);
                    break;
            }
        }

        #endregion
    }
}

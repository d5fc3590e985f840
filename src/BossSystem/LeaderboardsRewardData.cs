/*
 * Defines rank band reward assets and the panel that shows and claims them. On Awake the panel
 * lays out every band's icons and prepares hidden icons for the player's own reward. Each enable
 * asks CloudDataManager to refresh boss fight status and the player's reward, then redraws the
 * claim button, the season countdown and the player's rank from cached data. The
 * onClientRequestCompleted callback drives later redraws and the claim result. ChoseRewardOnRank
 * sets currentReward, which both the display and the claim handler read.
 */
using System.Collections;
using System.Collections.Generic;
using Common.Utilities;
using Inventory.UIControler;
using Managers.Inventory;
using Services;
using UnityEngine;
using UnityEngine.UI;

namespace BossSystem
{
    [CreateAssetMenu]
    public class LeaderboardsRewardData : ScriptableObject
    {
        [SerializeField] private List<RewardAndGiftStruct> listReward = new List<RewardAndGiftStruct>();

        /// <summary>
        /// Returns the serialized list itself, so a caller that changes it changes the asset's data
        /// in memory.
        /// </summary>
        public List<RewardAndGiftStruct> ListReward => listReward;
    }

    public class LeaderboardsRewardPanel : MonoBehaviour
    {
        [SerializeField] private CanvasGroup buttonClaim;
        
        [Header("Season Info")]
        [SerializeField] private Text textCountDownToEndSeason;
        [SerializeField] private Text textRank;
        [SerializeField] private Text textReward;
        [SerializeField] private Text userRank;
        [SerializeField] private Text userReward;
        /// <summary>
        /// Awake appends four icons here, and ShowCurrentAvailableUserReward fills them by index,
        /// so no band may list more rewards than this list ends up holding.
        /// </summary>
        [SerializeField] private List<IconVisualForReward> availableRewardVisual;

        [Header("Reward Data")]
        [SerializeField] private LeaderboardsRewardData reward_1;
        [SerializeField] private LeaderboardsRewardData reward_2;
        [SerializeField] private LeaderboardsRewardData reward_3;
        [SerializeField] private LeaderboardsRewardData reward_4_10;
        [SerializeField] private LeaderboardsRewardData reward_11_100;
        [SerializeField] private LeaderboardsRewardData reward_101_1000;
        [SerializeField] private LeaderboardsRewardData reward_1001_5000;
        [SerializeField] private LeaderboardsRewardData reward_5000plus;

        [Header("Reward Visual")]
        [SerializeField] private IconVisualForReward itemVisualPrefab;
        [SerializeField] private RectTransform userRewardAnchor;
        [SerializeField] private RectTransform rank_1_Anchor;
        [SerializeField] private RectTransform rank_2_Anchor;
        [SerializeField] private RectTransform rank_3_Anchor;
        [SerializeField] private RectTransform rank_4_10_Anchor;
        [SerializeField] private RectTransform rank_11_100_Anchor;
        [SerializeField] private RectTransform rank_101_1000_Anchor;
        [SerializeField] private RectTransform rank_1001_5000_Anchor;
        [SerializeField] private RectTransform rank_5000plus_Anchor;
        
        private GameSingleton gameSingleton;
        private CloudDataManager cloudDataManager;
        private InventoryManager inventoryManager;
        private string currentRankString = string.Empty;
        private IEnumerator countdownCoroutine;
        private bool isClaimPending;
        /// <summary>
        /// Band picked by the last ChoseRewardOnRank call, or null when the rank was not positive;
        /// the claim success handler grants exactly this band.
        /// </summary>
        private LeaderboardsRewardData currentReward;
        
        /// <summary>
        /// Caches the singletons before building icons; Awake runs once per instance, so band icons
        /// are created once rather than on every enable.
        /// </summary>
        private void Awake()
        {
            gameSingleton = GameSingleton.Instance;
            cloudDataManager = gameSingleton.CloudDataManager;
            inventoryManager = Singleton<InventoryManager>.Instance;
            
            ShowLeaderboardsReward();
        }

        /// <summary>
        /// Instantiates one icon per reward in each band and parents it to that band's anchor. The
        /// last loop makes four blank, inactive icons under userRewardAnchor for reuse by the
        /// player's reward display.
        /// </summary>
        private void ShowLeaderboardsReward()
        {
            IconVisualForReward icon;
            foreach (var reward in reward_1.ListReward)
            {
                icon = Instantiate(itemVisualPrefab);
                icon.ShowIcon(reward.rewardID, reward.rewardValue);
                icon.GetComponent<RectTransform>().SetParent(rank_1_Anchor);
                icon.SetActive(true);
            }
            foreach (var reward in reward_2.ListReward)
            {
                icon = Instantiate(itemVisualPrefab);
                icon.ShowIcon(reward.rewardID, reward.rewardValue);
                icon.GetComponent<RectTransform>().SetParent(rank_2_Anchor);
                icon.SetActive(true);
            }
            foreach (var reward in reward_3.ListReward)
            {
                icon = Instantiate(itemVisualPrefab);
                icon.ShowIcon(reward.rewardID, reward.rewardValue);
                icon.GetComponent<RectTransform>().SetParent(rank_3_Anchor);
                icon.SetActive(true);
            }
            foreach (var reward in reward_4_10.ListReward)
            {
                icon = Instantiate(itemVisualPrefab);
                icon.ShowIcon(reward.rewardID, reward.rewardValue);
                icon.GetComponent<RectTransform>().SetParent(rank_4_10_Anchor);
                icon.SetActive(true);
            }
            foreach (var reward in reward_11_100.ListReward)
            {
                icon = Instantiate(itemVisualPrefab);
                icon.ShowIcon(reward.rewardID, reward.rewardValue);
                icon.GetComponent<RectTransform>().SetParent(rank_11_100_Anchor);
                icon.SetActive(true);
            }
            foreach (var reward in reward_101_1000.ListReward)
            {
                icon = Instantiate(itemVisualPrefab);
                icon.ShowIcon(reward.rewardID, reward.rewardValue);
                icon.GetComponent<RectTransform>().SetParent(rank_101_1000_Anchor);
                icon.SetActive(true);
            }
            foreach (var reward in reward_1001_5000.ListReward)
            {
                icon = Instantiate(itemVisualPrefab);
                icon.ShowIcon(reward.rewardID, reward.rewardValue);
                icon.GetComponent<RectTransform>().SetParent(rank_1001_5000_Anchor);
                icon.SetActive(true);
            }
            foreach (var reward in reward_5000plus.ListReward)
            {
                icon = Instantiate(itemVisualPrefab);
                icon.ShowIcon(reward.rewardID, reward.rewardValue);
                icon.GetComponent<RectTransform>().SetParent(rank_5000plus_Anchor);
                icon.SetActive(true);
            }

            for (int i = 0 ; i < 4 ; i++)
            {
                icon = Instantiate(itemVisualPrefab);
                icon.GetComponent<RectTransform>().SetParent(userRewardAnchor);
                icon.SetActive(false);
                availableRewardVisual.Add(icon);
            }
        }
        
        /// <summary>
        /// The back press handler is registered before the connection check, so it works offline
        /// too. Without a connection nothing else runs, so there is no redraw and no subscription.
        /// Online, it starts both cloud refreshes, draws from the current cached values and
        /// subscribes for the completions that redraw again.
        /// </summary>
        private void OnEnable()
        {
            ApplicationHandler.AddBackPressListenner(ClosePanel, gameObject);
            
            if (!CommonStaticFields.IsInternetConnectionAvailable(true)) return;
            
            cloudDataManager.UpdateWorldBossFightStatus();
            cloudDataManager.UpdateUserBossReward();
            if (!isClaimPending) DisplayClaimButtonStatus();
            StartCountdownToEndSeason();
            ShowUserRankInfo();
            // Removing before adding keeps a single subscription when OnEnable runs again,
            // including the call made from the countdown coroutine.
            cloudDataManager.onClientRequestCompleted -= OnClientRequestCompleted;
            cloudDataManager.onClientRequestCompleted += OnClientRequestCompleted;
        }

        /// <summary>
        /// A fight status update restarts the countdown with fresh timestamps. A reward load
        /// redraws the rank, the countdown and the button. A claim result either grants the reward
        /// or restores the button. Only the claim case looks at isSuccess.
        /// </summary>
        private void OnClientRequestCompleted(ClientRequest request, bool isSuccess)
        {
            switch (request)
            {
                case ClientRequest.UpdateWorldBossFightStatus:
                    StartCountdownToEndSeason();
                    break;
                case ClientRequest.LoadUserWorldBossReward:
                    ShowUserRankInfo();
                    StartCountdownToEndSeason();
                    if (!isClaimPending) DisplayClaimButtonStatus();
                    break;
                case ClientRequest.RequestClaimWorldBossReward:
                    isClaimPending = false;
                    if (isSuccess)
                    {
                        // Closing triggers OnDisable, which unsubscribes, but this call still goes
                        // on to grant each item of currentReward and then opens a popup listing
                        // the same items.
                        ClosePanel();
                        foreach (var reward in currentReward.ListReward)
                        {
                            inventoryManager.AddItem(reward.rewardID, reward.rewardValue
                                , showEffect: true
                                , isFromSignIn: true);    
                        }
                        UniRx.MessageBroker.Default.Publish(new GameEvent.Events.Common.OpenPopupMultilItem(currentReward.ListReward));
                    }
                    else
                    {
                        // Undoes the dimming done by ClaimReward so the player can try again.
                        buttonClaim.alpha = 1;
                        buttonClaim.blocksRaycasts = true;
                        GameEvent.EventDispatcherPortal.Dispatch(new GameEvent.Events.Popup.ShowToastEvent("Failed to claim rewards! Please try again later!"));
                    }
                    break;
            }
        }

        /// <summary>
        /// Unsubscribes so a hidden panel ignores cloud completions, and so also forgets a pending
        /// claim; OnEnable subscribes again.
        /// </summary>
        private void OnDisable()
        {
            cloudDataManager.onClientRequestCompleted -= OnClientRequestCompleted;
            isClaimPending = false;
        }

        private bool IsAvailableClaim()
        {
            return cloudDataManager.IsAvailableClaimLeaderboardsReward();
        }
        
        /// <summary>
        /// Does nothing when offline, and closes the panel when nothing is claimable or the rank is
        /// not positive, since rank 0 also yields a null band. Otherwise it picks the band for the
        /// claim rank, dims the button and stops it taking clicks, then sends the claim. The button
        /// stays blocked until OnClientRequestCompleted handles the claim result.
        /// </summary>
        public void ClaimReward()
        {
            if (!CommonStaticFields.IsInternetConnectionAvailable(true)) return;

            if (!IsAvailableClaim())
            {
                ClosePanel();
            }
            else
            {
                int rank = cloudDataManager.UserLeaderboardRank();
                ChoseRewardOnRank(rank);
                if (currentReward == null || rank < 0) ClosePanel();
                else
                {
                    buttonClaim.alpha = 0.5f;
                    buttonClaim.blocksRaycasts = false;
                    isClaimPending = true;
                    cloudDataManager.ClaimLeaderboardsReward();
                }
            }
        }

        public void ClosePanel() => gameObject.SetActive(false);

        /// <summary>
        /// Reads the weekly reset time and the server time once, then ticks locally, adding 1 after
        /// each one-second wait, so both timestamps are treated as seconds. With reset 1000 and now
        /// 940, delta starts at 60 and falls by one each second. At 0 it waits a second, then calls
        /// OnEnable to refresh the season data and restart the countdown.
        /// </summary>
        private IEnumerator DoCountDownToEndSeason()
        {
            long refreshTimeStamp = cloudDataManager.GetServerWeeklyResetTimeStamp();
            long currentTimeStamp = cloudDataManager.GetServerCurrentTimeStamp();
            long delta = 0;
            System.TimeSpan timeLeft = new System.TimeSpan();

            while (true)
            {
                delta = refreshTimeStamp - currentTimeStamp;
                if (delta <= 0)
                {
                    yield return CommonStaticFields.WaitForSeconds(1f);
                    OnEnable();
                    yield break;
                }

                timeLeft = CommonStaticFields.TimeStampToTimeSpan(delta);
                textCountDownToEndSeason.text = string.Format("{0}d : {1}h : {2}m : {3}s", timeLeft.Days, timeLeft.Hours, timeLeft.Minutes, timeLeft.Seconds);
                yield return CommonStaticFields.WaitForSeconds(1f);

                currentTimeStamp++;
            }
        }

        /// <summary>
        /// When a reward is claimable, it labels the values as the player's rank and reward and
        /// uses UserLeaderboardRank, the same rank ClaimReward uses. Otherwise it labels them as
        /// current and uses CurrentUserRank.rank cast to int. Both paths pick the band, print its
        /// label and refresh the reward icons.
        /// </summary>
        private void ShowUserRankInfo()
        {
            bool isAvailableToClaim = cloudDataManager.IsAvailableClaimLeaderboardsReward();

            if (isAvailableToClaim)
            {
                textRank.text = GameSettingManager.GetString("YourRank");
                textReward.text = GameSettingManager.GetString("YourReward");

                int rank = cloudDataManager.UserLeaderboardRank();
                ChoseRewardOnRank(rank);
                userRank.text = currentRankString;
                ShowCurrentAvailableUserReward();
            }
            else
            {
                textRank.text = GameSettingManager.GetString("CurrentRank");
                textReward.text = GameSettingManager.GetString("CurrentReward");
                
                int rank = (int)cloudDataManager.CurrentUserRank.rank;
                ChoseRewardOnRank(rank);
                userRank.text = currentRankString;
                ShowCurrentAvailableUserReward();
            }            
        }

        /// <summary>
        /// Clears userReward, which ShowCurrentAvailableUserReward fills again only when no band
        /// applies. Ranks 1 to 3 print their number; rank 57 picks reward_11_100 labelled "11 -
        /// 100"; 5001 and above picks reward_5000plus labelled "5000 +"; 0 or a negative rank gives
        /// null and "Not Ranked".
        /// </summary>
        private void ChoseRewardOnRank(int rank)
        {
            userReward.text = string.Empty;
            if (rank == 1)
            {
                currentReward = reward_1;
                currentRankString = rank.ToString();
            }
            else if (rank == 2)
            {
                currentReward = reward_2;
                currentRankString = rank.ToString();
            }
            else if (rank == 3)
            {
                currentReward = reward_3;
                currentRankString = rank.ToString();
            }
            else if (rank >= 4 && rank <= 10)
            {
                currentReward = reward_4_10;
                currentRankString = "4 - 10";
            }
            else if (rank >= 11 && rank <= 100)
            {
                currentReward = reward_11_100;
                currentRankString = "11 - 100";
            }
            else if (rank >= 101 && rank <= 1000)
            {
                currentReward = reward_101_1000;
                currentRankString = "101 - 1000";
            }
            else if (rank >= 1001 && rank <= 5000)
            {
                currentReward = reward_1001_5000;
                currentRankString = "1001 - 5000";
            }
            else if (rank > 5000)
            {
                currentReward = reward_5000plus;
                currentRankString = "5000 +";
            }
            else 
            {
                currentReward=null;
                currentRankString = "Not Ranked";
            }
        }
        
        /// <summary>
        /// Shows one reusable icon per reward in list order and hides the rest: with three rewards
        /// and six icons, indexes 0 to 2 show and 3 to 5 hide. With no band it writes "Not
        /// Available" and hides every icon.
        /// </summary>
        private void ShowCurrentAvailableUserReward()
        {
            if (currentReward != null)
            {
                for (int i = 0 ; i < currentReward.ListReward.Count ; i++)
                {
                    availableRewardVisual[i].gameObject.SetActive(true);
                    availableRewardVisual[i].ShowIcon(currentReward.ListReward[i].rewardID, currentReward.ListReward[i].rewardValue);
                }

                for (int i = currentReward.ListReward.Count ; i < availableRewardVisual.Count ; i++)
                {
                    availableRewardVisual[i].gameObject.SetActive(false);    
                }
            }
            else
            {
                userReward.text = "Not Available";
                foreach (var visual in availableRewardVisual)
                {
                    visual.gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Stops the running countdown before starting a new one, so only one coroutine writes the
        /// text; each restart reads the server timestamps again.
        /// </summary>
        private void StartCountdownToEndSeason()
        {
            if (countdownCoroutine != null) StopCoroutine(countdownCoroutine);
            countdownCoroutine = DoCountDownToEndSeason();
            StartCoroutine(countdownCoroutine);
        }

        /// <summary>
        /// Half alpha with blocksRaycasts off makes the CanvasGroup look dimmed and ignore clicks.
        /// </summary>
        private void DisplayClaimButtonStatus()
        {
            if (IsAvailableClaim())
            {
                buttonClaim.alpha = 1;
                buttonClaim.blocksRaycasts = true;
            }
            else
            {
                buttonClaim.alpha = 0.5f;
                buttonClaim.blocksRaycasts = false;
            }
        }
        
        /// <summary>
        /// Editor context menu action that only opens the popup with the rank 1 band; it grants no
        /// items and sends no request.
        /// </summary>
        [ContextMenu("Claim Fake Reward")]
        public void ClaimFakeReward()
        {
            UniRx.MessageBroker.Default.Publish(new GameEvent.Events.Common.OpenPopupMultilItem(reward_1.ListReward));    
        }
    }
}

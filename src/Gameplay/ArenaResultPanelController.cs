/*
 * Shows the end-of-match arena panel: the victory or defeat animation, the reward block on a win,
 * and both fighters' names, avatars and points with an animated point change. Start reads both
 * season infos from the PvP manager and then fills the panel from them. The outcome flag set
 * through IsVitory steers every part, so it has to be set before Start runs. The two public
 * methods are the panel's exits: they replay the level or return to the campaign map through the
 * gameplay manager.
 */
using DG.Tweening;
using Inventory.UIControler;
using Services;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

namespace Gameplay
{
    public class ArenaResultPanelController : MonoBehaviour
    {
        [SerializeField] private SkeletonGraphic victory;
        [SerializeField] private GameObject fxVictory;
        [SerializeField] private SkeletonGraphic defeat;

        [SerializeField] private GameObject rewardRoot;
        [SerializeField] private IconVisualForReward reward;

        [SerializeField] private Sprite greenArrow;
        [SerializeField] private Sprite redArrow;

        [Header("Player Info")] 
        [SerializeField] private Image playerAvatar;
        [SerializeField] private Text playerName;
        [SerializeField] private Text playerPoint;
        [SerializeField] private Text playerDeltaPoint;
        [SerializeField] private Image playerPointArrow;

        [Header("Opponent Info")] 
        [SerializeField] private Image opponentAvatar;
        [SerializeField] private Text opponentName;
        [SerializeField] private Text opponentPoint;
        [SerializeField] private Text opponentDeltaPoint;
        [SerializeField] private Image opponentPointArrow;

        private GameplayComponentCacher gameplayComponentCacher;
        private GameSingleton gameSingleton;

        private PlayerPvPSeasonInfo playerInfo;
        private PlayerPvPSeasonInfo opponentInfo;

        private bool isVictory;
        /// <summary>
        /// Write-only; Start reads it once, so setting it after Start changes nothing on screen.
        /// </summary>
        public bool IsVitory { set { isVictory = value; } }
        
        private void Awake()
        {
            gameplayComponentCacher = GameplayComponentCacher.Instance;
            gameSingleton = GameSingleton.Instance;
        }

        /// <summary>
        /// Info is read first because ShowPlayersInfo and ShowPlayerPointChanged read playerInfo
        /// and opponentInfo.
        /// </summary>
        private void Start()
        {
            GetPlayersPvPInfo();
            ShowReward();
            ShowPlayersInfo();
            ShowFx();
        }

        private void GetPlayersPvPInfo()
        {
            playerInfo = gameSingleton.PvpManager.PlayerSeasonInfo;
            opponentInfo = gameSingleton.PvpManager.OpponentSeasonInfo;
        }

        private void ShowReward()
        {
            // The reward block is shown only on a win and hidden on a defeat.
            rewardRoot.SetActive(isVictory);
        }

        private void ShowPlayersInfo()
        {
            // Player
            playerName.text = playerInfo.name;
            playerPoint.text = playerInfo.point.ToString();

            // Avatars are looked up by id in the shared avatar collection.
            playerAvatar.sprite = gameSingleton.AvatarCollection.GetAvatar(playerInfo.avatarId);
            
            // Opponent
            opponentName.text = opponentInfo.name;
            opponentPoint.text = opponentInfo.point.ToString();

            opponentAvatar.sprite = gameSingleton.AvatarCollection.GetAvatar(opponentInfo.avatarId);
            
            // Point
            ShowPlayerPointChanged();
        }

        private void ShowPlayerPointChanged()
        {
            // On a win the player's change is green and the opponent's red, and the two swap on a
            // defeat; the arrows follow the same rule.
            playerDeltaPoint.color = isVictory ? Color.green : Color.red;
            opponentDeltaPoint.color = isVictory ? Color.red : Color.green;

            playerPointArrow.sprite = isVictory ? greenArrow : redArrow;
            opponentPointArrow.sprite = isVictory ? redArrow : greenArrow;

            var currentPlayerPoint = playerInfo.point;
            // A winner gains base plus per-win bonus times its win count, and a loser drops by
            // base. Example: base 10, delta 2, countWin 3 gives +16 on a win and -10 on a loss.
            var playerDelta = isVictory
                ? gameplayComponentCacher.GameplayParameters.ArenaBasePoint +
                  gameplayComponentCacher.GameplayParameters.ArenaDeltaPoint * playerInfo.countWin
                : -gameplayComponentCacher.GameplayParameters.ArenaBasePoint;
        
            playerDeltaPoint.text = playerDelta.ToString();
            // After a 1 s delay, the shown number counts over 0.5 s from the old point to the new
            // one. The end value never goes below zero: 5 points with -10 ends at 0.
            DOTween.To(() => currentPlayerPoint, x =>
            {
                playerPoint.text = x.ToString();
            }, (currentPlayerPoint + playerDelta > 0) ? currentPlayerPoint + playerDelta : 0, 0.5f).SetDelay(1f);

            var currentOpponentPoint = opponentInfo.point;
            // Mirrors the player's rule: on a player win the opponent loses base, otherwise it
            // gains base plus bonus times its own win count.
            var opponentDelta = isVictory
                ? -gameplayComponentCacher.GameplayParameters.ArenaBasePoint
                : gameplayComponentCacher.GameplayParameters.ArenaBasePoint +
                  gameplayComponentCacher.GameplayParameters.ArenaDeltaPoint * opponentInfo.countWin;
        
            opponentDeltaPoint.text = opponentDelta.ToString();
            DOTween.To(() => currentOpponentPoint, x =>
            {
                opponentPoint.text = x.ToString();
            }, (currentOpponentPoint + opponentDelta > 0) ? currentOpponentPoint + opponentDelta : 0, 0.5f).SetDelay(1f);
        }

        private void ShowFx()
        {
            if (isVictory)
            {
                // Plays "Move" once on track 0; only a win also switches on the extra effect
                // object.
                victory.AnimationState.SetAnimation(0, "Move", false);
                fxVictory.SetActive(true);
            }
            else
            {
                defeat.AnimationState.SetAnimation(0, "Move", false);
            }
        }

        /// <summary>
        /// Replays the current level through the gameplay manager.
        /// </summary>
        public void BackToArena()
        {
            gameplayComponentCacher.GameplayManager.ReplayLevel();
        }

        public void BackToMap()
        {
            gameplayComponentCacher.GameplayManager.BackToMapCampain();
        }
    }
}

/*
 * Shows the end-of-game reward panel and forwards its buttons to the gameplay manager. Awake
 * caches the shared parameters, the managers and the star level, and Start then builds the UI from
 * them. Bonus rewards go into pooled icon objects, and an inactive icon counts as free. In
 * Campaign mode the panel also shows the medal group, the earned medals, the locked signs and each
 * medal's reward. Most members are virtual or protected, so derived panels can override the
 * presentation.
 */
using System.Collections.Generic;
using Common.Utilities;
using Database;
using GameEvent;
using Inventory.LogicManger;
using Inventory.UIControler;
using MapSystem.LogicManager;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

namespace Gameplay
{
  public class GameOverPanelController : MonoBehaviour
  {
    #region VARIABLES

    /// <summary>
    /// Stars earned this game, read from GameplayParameters in Awake; the medal methods handle
    /// values 0 to 3.
    /// </summary>
    protected int starLevel;

    [SerializeField]
    protected SkeletonGraphic popUpAnim;

    [SerializeField]
    protected GameObject rewardGroup;
    [SerializeField]
    protected GameObject gameReward;
    [SerializeField]
    protected AudioSource audioGameOver;
    [SerializeField]
    protected MedalRewardUI[] medalRewards = new MedalRewardUI[3];

    [SerializeField]
    protected List<IconVisualForReward> rewards = new List<IconVisualForReward>();

    protected GameplayParameters gameplayParameters;
    protected GameplayManager gameplayManager;
    protected ItemDatabaseManager ItemDatabaseManager;
    protected MapDatabaseManager mapdatbase;

    protected EventDispatcher eventDispatcher;

    #endregion

    #region UNITY METHODS
    protected virtual void Awake()
    {
      gameplayParameters = GameplayComponentCacher.Instance.GameplayParameters;
      gameplayManager = GameplayComponentCacher.Instance.GameplayManager;
      ItemDatabaseManager = DatabaseManager.Instance.ItemDatabaseManager;
      mapdatbase = DatabaseManager.Instance.MapDatabaseManager;
      eventDispatcher = EventDispatcher.Instance;
      starLevel = gameplayParameters.StarLevel;
    }

    protected virtual void Start()
    {
      PresentRewardUI();
    }

    #endregion

    #region PRESENT REWARD
    /// <summary>
    /// Update Reward UI
    /// </summary>
    public virtual void PresentRewardUI()
    {
      PresentListReward();

      switch (gameplayParameters.GameMode)
      {
        case GameMode.Campaign:
          PresentCampainReward();
          break;
        case GameMode.WorldBoss:
        case GameMode.DailyBoss:
        case GameMode.DarkTower:
        case GameMode.Arena:
        case GameMode.Event:
        case GameMode.ARAM_Campaign:
        default:
          break;
      }
    }

    protected virtual void PresentCampainReward()
    {
      rewardGroup.SetActive(true);
      PresentCompletedMedals();
      PresentLockedSigns();
      PresentStarReward();
    }

    protected virtual void PresentListReward()
    {
      // Each bonus reward takes the first inactive icon in rewards and activates it. When no icon
      // is left inactive, the reward is not shown and no error is raised.
      for (int i = 0; i < gameplayParameters.ListBonusReward.Count; i++)
      {
        for (int j = 0; j < rewards.Count; j++)
        {
          if (!rewards[j].gameObject.activeSelf)
          {
            var rewardStruct = gameplayParameters.ListBonusReward[i];
            rewards[j].ShowIcon(rewardStruct.rewardID, rewardStruct.rewardValue);
            rewards[j].gameObject.SetActive(true);
            break;
          }
        }
      }
    }

    /// <summary>
    /// Places one extra reward into the first free icon by the same rule as PresentListReward, so
    /// it can add to a panel that is already shown.
    /// </summary>
    public virtual void AddBonusReward(int rewardID, int rewardValue)
    {
      for (int j = 0; j < rewards.Count; j++)
      {
        if (!rewards[j].gameObject.activeSelf)
        {
          rewards[j].ShowIcon(rewardID, rewardValue);
          rewards[j].gameObject.SetActive(true);
          break;
        }
      }
    }

    protected void PresentCompletedMedals()
    {
      // Values 1 to 3 activate that many medals, starting from the first; 0 and any other value
      // activate none.
      switch (starLevel)
      {
        case 0:
          break;
        case 1:
        case 2:
        case 3:
          for (int i = 0; i < starLevel; i++)
          {
            medalRewards[i].ActivateCompletedMedal();
          }
          break;
      }
    }

    protected void PresentStarReward()
    {
      // Medal i takes entry i of ListStarReward, so that list must have at least as many entries
      // as medalRewards.
      var list = gameplayParameters.ListStarReward;
      for (int i = 0; i < medalRewards.Length; i++)
      {
        medalRewards[i].PresentMedalReward(list[i].rewardID, list[i].rewardValue);
      }
    }

    protected void PresentLockedSigns()
    {
      // Locks every medal after the one that follows the last earned medal. With three medals,
      // starLevel 0 locks medals 2 and 3, starLevel 1 locks only medal 3, and starLevel 2 or 3
      // locks none.
      for (int i = medalRewards.Length; i > starLevel + 1; i--)
      {
        medalRewards[i - 1].ActivateLockedSign();
      }
    }
    #endregion


    #region REPLAY AND CONTINUE

    /// <summary>
    /// Player starts new game with the previous map
    /// </summary>
    public void ReplayGameLevel()
    {
      gameplayManager.ReplayLevel();
    }
    /// <summary>
    /// Player exits the game to the Map Campaign Screen
    /// </summary>
    public void BackToMapCampain()
    {
      // Auto loop is switched off before leaving, as in NextLevel; ReplayGameLevel and
      // BackToLastLevel leave it as it is.
      gameplayManager.ToggleOffAutoLoopCampain();
      gameplayManager.BackToMapCampain();
    }
    /// <summary>
    /// Player starts a new game with the next map
    /// </summary>
    public void NextLevel()
    {
      gameplayManager.ToggleOffAutoLoopCampain();
      gameplayManager.NextLevel();
    }
    /// <summary>
    /// Player starts a new game with the last completed map
    /// </summary>
    public void BackToLastLevel()
    {
      gameplayManager.LastLevel();
    }
    #endregion
  }

}

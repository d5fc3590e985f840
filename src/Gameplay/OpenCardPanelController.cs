/*
 * Runs the card-pick reward panel. Each CardSlot can be opened to reveal a reward drawn from a
 * weighted list that Awake copies from GameplayParameters. While isSelectOne is true, a draw
 * grants the item and uses up one of the availableSlot picks. Once SkipCardRewardPanel sets it to
 * false, the remaining slots are only revealed, not granted. Two countdown coroutines keep the
 * flow going without player input: one opens a random card, the other skips to closing. Finishing
 * a video ad adds one more pick and restarts the first countdown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Common.Utilities;
using Database;
using DG.Tweening;
using GameConfigs;
using GameEvent;
using Hero.Data;
using Inventory.Models;
using Managers.Inventory;
using Services;
using UnityEngine;
using UnityEngine.UI;

namespace Gameplay
{

  public class OpenCardPanelController : MonoBehaviour
  {
    #region VARIABLES

    [SerializeField]
    private CanvasGroup canvasGroup;

    [SerializeField]
    private Text textCountDown;
    [SerializeField]
    private Text textAutoContent;

    [SerializeField]
    private List<CardReward> listCardReward = new List<CardReward>();
    [SerializeField]
    private CardReward selectedCardReward = new CardReward();

    private BaseItem selectedItemID;

    [SerializeField]
    private CardSlot[] cardSlots;
    [SerializeField]
    private GameObject buttonClosePanel;
    [SerializeField]
    private GameObject buttonVideoAds;

    private IEnumerator countDownOpenCardCoroutine;
    private IEnumerator countDownSkipCoroutine;

    /// <summary>
    /// Seconds shown by both countdowns. With 5, the text runs from 5 down to 0 over five seconds,
    /// and the action follows one second later.
    /// </summary>
    private int waitTime = 5;

    private int availableSlot = 1;
    private bool isSelectOne = true;

    private GameplayParameters gameplayParameters;
    #endregion

    #region UNITY METHODS
    void Awake()
    {
      gameplayParameters = GameplayComponentCacher.Instance.GameplayParameters;
      foreach (var cardReward in gameplayParameters.ListCardReward)
      {
        listCardReward.Add(cardReward);
      }
    }

    private IEnumerator Start()
    {
      // In auto replay with auto pick on, input is blocked, one random card is opened and granted,
      // and the rest are revealed 1.5 s later.
      if (gameplayParameters.isAutoReplayLoop == true
        && GameSettingManager.isAutoPickReward == true)
      {
        canvasGroup.blocksRaycasts = false;
        yield return CommonStaticFields.WaitForSeconds(0.5f);

        // Starts at a random slot and steps forward, wrapping around, to the first unopened slot;
        // the search needs at least one unopened slot to end.
        int slotIndex = UnityEngine.Random.Range(0, cardSlots.Length);
        while (cardSlots[slotIndex].IsOpened)
        {
          slotIndex = (slotIndex + 1) % cardSlots.Length;
        }
        SelectACardReward();

        cardSlots[slotIndex].OpenSlot(selectedItemID, selectedCardReward.rewardCount, isSelectOne);
        availableSlot--;

        yield return CommonStaticFields.WaitForSeconds(1.5f);

        SkipCardRewardPanel();
        yield break;
      }

      StartCountDownOpenCard();
    }

    private void StartCountDownOpenCard()
    {
      countDownOpenCardCoroutine = DoCountDownToOpenRandomCard();
      StartCoroutine(countDownOpenCardCoroutine);
    }

    private void StopCountDownOpenCard()
    {
      if (countDownOpenCardCoroutine != null)
      {
        StopCoroutine(countDownOpenCardCoroutine);
        textCountDown.gameObject.SetActive(false);
      }
    }

    IEnumerator DoCountDownToOpenRandomCard()
    {
      var sec = waitTime;
      textAutoContent.text = "(Auto pick a card in a few sec)";
      textCountDown.text = CommonStaticFields.NumberToString(sec);
      textCountDown.gameObject.SetActive(true);
      while (sec > 0)
      {
        yield return CommonStaticFields.WaitForSeconds(1f);
        sec--;
        textCountDown.text = CommonStaticFields.NumberToString(sec);
      }

      yield return CommonStaticFields.WaitForSeconds(1f);
      textCountDown.gameObject.SetActive(false);

      //Open random slot
      countDownOpenCardCoroutine = null;

      // Same wrap-around search for an unopened slot as in Start.
      int slotIndex = UnityEngine.Random.Range(0, cardSlots.Length);
      while (cardSlots[slotIndex].IsOpened)
      {
        slotIndex = (slotIndex + 1) % cardSlots.Length;
      }

      // The field was cleared above, so the StopCountDownOpenCard call inside OpenACard finds null
      // and does not stop this running coroutine.
      OpenACard(slotIndex);
    }


    private void StartCountDownSkip()
    {
      countDownSkipCoroutine = DoCountDownToNextPanel();
      StartCoroutine(countDownSkipCoroutine);
    }
    private void StopCountDownSkip()
    {
      if (countDownSkipCoroutine != null)
      {
        StopCoroutine(countDownSkipCoroutine);
      }
    }
    IEnumerator DoCountDownToNextPanel()
    {
      var sec = waitTime;
      textAutoContent.text = "(Auto skip in a few sec)";
      textCountDown.text = CommonStaticFields.NumberToString(sec);
      textCountDown.gameObject.SetActive(true);
      while (sec > 0)
      {
        yield return CommonStaticFields.WaitForSeconds(1f);
        sec--;
        textCountDown.text = CommonStaticFields.NumberToString(sec);
      }

      yield return CommonStaticFields.WaitForSeconds(1f);
      textCountDown.gameObject.SetActive(false);

      SkipCardRewardPanel();

      countDownSkipCoroutine = null;
    }

    #endregion

    public void OpenACard(int slotID)
    {
      StopCountDownOpenCard();
      if (availableSlot > 0 && isSelectOne == true)
      {
        SelectACardReward();
        cardSlots[slotID].OpenSlot(selectedItemID, selectedCardReward.rewardCount, isSelectOne);
        availableSlot--;

        // The draw has already removed the picked reward, so a count of 1 means one card is left
        // and the panel skips soon; otherwise the close button appears later.
        if (listCardReward.Count == 1)
        {
          Invoke(nameof(SkipCardRewardPanel), 0.5f);
        }
        else
        {
          Invoke(nameof(ShowCloseButton), 1.5f);
        }
      }
      else if (isSelectOne == false)
      {
        SelectACardReward();
        cardSlots[slotID].OpenSlot(selectedItemID, selectedCardReward.rewardCount, isSelectOne);
      }
    }
    private void SelectACardReward()
    {
      float sumRate = 0f;
      // Range with int arguments excludes the max, so the roll is 1 to 100. The first reward whose
      // running rate total reaches the roll is picked, and the last reward is the fallback.
      // Example: rates 50, 30, 20 with roll 65 give totals 50 then 80, so the 30 reward is picked.
      float randomRate = UnityEngine.Random.Range(1, 101);
      for (int i = 0; i < listCardReward.Count; i++)
      {
        sumRate += listCardReward[i].rate;
        if (randomRate <= sumRate || i == listCardReward.Count - 1)
        {
          selectedCardReward = listCardReward[i];
          listCardReward.RemoveAt(i);
          break;
        }
      }

      CardReward cardTemp;
      cardTemp = new CardReward();
      // The picked reward's rate is split evenly over the rewards left and written back into the
      // list; in the example the rest become 65 and 35.
      for (int i = 0; i < listCardReward.Count; i++)
      {
        cardTemp = listCardReward[i];
        cardTemp.rate += selectedCardReward.rate / listCardReward.Count;
        listCardReward[i] = cardTemp;
      }

      if (isSelectOne == true)
      {
        InventoryManager.Instance.AddItem(selectedCardReward.rewardID, selectedCardReward.rewardCount, true, true);
      }

      // selectedItemID is set in reveal mode too, because callers pass it to OpenSlot.
      selectedItemID = DatabaseManager.Instance.ItemDatabaseManager.GetItemById(selectedCardReward.rewardID);
    }

    public void WatchVideoAds()
    {
      StopCountDownSkip();
      buttonVideoAds.SetActive(false);
      UnityAdsManager.ShowUnityAds("DefaultRewardVideo", HandleOnFinishAds, null);
    }

    /// <summary>
    /// After the ad, the panel gains a pick and returns to the open-card countdown; any pending
    /// close button and the skip countdown are cancelled.
    /// </summary>
    private void HandleOnFinishAds()
    {
      availableSlot++;

      CancelInvoke(nameof(ShowCloseButton));
      buttonClosePanel.SetActive(false);

      StopCountDownSkip();

      StartCountDownOpenCard();
    }

    private void ShowAdsButton()
    {
      buttonVideoAds.SetActive(true);
    }

    private void ShowCloseButton()
    {
      // During a tutorial the close stage is bypassed and the panel skips straight away.
      if (GameSingleton.Instance.TutorialManager.IsDoingTutorial())
      {
        textCountDown.gameObject.SetActive(false);
        SkipCardRewardPanel();
        return;
      }

      if (buttonClosePanel.activeSelf == false)
      {
        if (UnityAdsManager.IsAvailable("DefaultRewardVideo"))
        {
          // The ad button is offered only when a video is ready and the player is not in auto
          // replay with auto pick on.
          if (gameplayParameters.isAutoReplayLoop == false
          || (gameplayParameters.isAutoReplayLoop == true && GameSettingManager.isAutoPickReward == false))
          {
            ShowAdsButton();
          }
        }
        buttonClosePanel.SetActive(true);
        StartCountDownSkip();
      }
    }

    public void SkipCardRewardPanel()
    {
      // Set before the loop so that OpenACard takes its reveal branch and grants nothing for the
      // remaining cards.
      isSelectOne = false;
      for (int i = 0; i < cardSlots.Length; i++)
      {
        if (cardSlots[i].IsOpened == false)
        {
          OpenACard(i);
        }
      }
      CancelInvoke(nameof(ShowCloseButton));
      buttonClosePanel.SetActive(false);
      buttonVideoAds.SetActive(false);
      Invoke(nameof(CloseCardRewardPanel), 1.5f);
    }

    public void GetAllTheRest()
    {
      // Grants every reward still in listCardReward and shows each one in the first unopened slot;
      // entries are not removed from the list here.
      isSelectOne = true;
      foreach (var card in listCardReward)
      {
        selectedCardReward = card;
        selectedItemID = DatabaseManager.Instance.ItemDatabaseManager.GetItemById(selectedCardReward.rewardID);
        InventoryManager.Instance.AddItem(
                  selectedCardReward.rewardID, selectedCardReward.rewardCount, true, true);

        foreach (var slot in cardSlots)
        {
          if (!slot.IsOpened)
          {
            slot.OpenSlot(selectedItemID, selectedCardReward.rewardCount, isSelectOne);
            break;
          }
        }
      }

      CancelInvoke(nameof(ShowCloseButton));
      buttonClosePanel.SetActive(false);
      buttonVideoAds.SetActive(false);
      Invoke(nameof(CloseCardRewardPanel), 2f);
    }

    public void CloseCardRewardPanel()
    {
      EventDispatcherPortal.Dispatch<ShowUIWithCoverEvent>(
          new ShowUIWithCoverEvent(GetComponent<RectTransform>(), false, true, 230f));
      GameplayPopUpManager.Instance.CloseCardRewardPanel();
    }
  }

}

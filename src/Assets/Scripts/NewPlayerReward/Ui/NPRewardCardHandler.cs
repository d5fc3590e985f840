/*
 * Shows one day's card in the new-player reward panel and claims it. The panel sets day and data,
 * then calls RefreshUi, which picks the card's look and puts the hero or first item in the large
 * icon and the remaining items in the small slots. The claim button records the day and grants the
 * reward only when the inventory has room.
 */
using Assets.Scripts.NewPlayerReward;
using Assets.Scripts.NewPlayerReward.Ui;
using Inventory.UIControler;
using PlayerData;
using Scene_Main_Menu.Reward_System;
using Scene_Main_Menu.Special_Shop.Data;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Common.Utilities;

namespace Assets.Scripts.NewPlayerReward.Ui
{
    class NPRewardCardHandler : MonoBehaviour
    {
        [SerializeField]
        private Image imgPanel;

        [SerializeField]
        private Sprite spriteOn;
        [SerializeField]
        private Sprite spriteOff;

        [SerializeField]
        private RectTransform rewardIconComtainer;

        [SerializeField]
        private IconVisualForReward specialItemIcon;

        [SerializeField]
        private Text dayText;

        [SerializeField]
        private Button claimButton;
        [SerializeField]
        private Text claimText;
        [SerializeField]
        private GameObject claimedMark;

        [HideInInspector]
        public NPItemRewardModel data;
        [HideInInspector]
        public int day;

        [SerializeField]
        private List<IconVisualForReward> itemListUi;

        private void Awake()
        {
            claimButton.onClick.AddListener(() => {
                if(data!=null)
                {
                    if (data.IsVail())
                    {
                        // The day is marked claimed before the reward is granted, and
                        // OnClaimReward checks IsVail again before giving anything.
                        Singleton<PlayerManager>.Instance.SetNPRewardClaimed(day);
                        //claim reward
                        data.OnClaimReward();
                        MessageBroker.Default.Publish(new RefreshNotification());
                    }
                }
            });
        }

        public void RefreshUi(bool enable, bool claimed = false)
        {
            imgPanel.sprite = enable || claimed ? spriteOn : spriteOff;

            // Day is zero-based, so day 0 shows "1".
            dayText.text = (day + 1).ToString();
            claimButton.interactable = enable;
            claimText.text = claimed ? GameSettingManager.GetString("Claimed") : GameSettingManager.GetString("Claim");
            claimedMark.SetActive(claimed);
            claimButton.gameObject.SetActive(!claimed);

            // A copy, so removing the first item below leaves data.Item unchanged.
            var dataCopy = new List<ItemIdWithvalue>(data.Item);
            if (data.Hero.Id != global::Hero.Data.HeroId.None)
            {
                specialItemIcon.ShowIcon(data.Hero.Id, data.Hero.HeroStar, data.Hero.HeroLevel);
            }else
            {
                // Without a hero the first item takes the large icon, so the list needs at least
                // one item; items A, B, C with four slots show A large, B and C in slots 0 and 1,
                // and slots 2 and 3 hidden.
                var temp = dataCopy[0];
                dataCopy.RemoveAt(0);
                specialItemIcon.ShowIcon(temp.ItemId, temp.ItemValue);
            }

            var dataCopyCount = dataCopy.Count;
            for (int i = 0; i < itemListUi.Count; i++)
            {
                if (i < dataCopyCount)
                {
                    itemListUi[i].ShowIcon(dataCopy[i].ItemId, dataCopy[i].ItemValue);
                }
                itemListUi[i].SetActive(i < dataCopyCount);
            }
        }
    }
}

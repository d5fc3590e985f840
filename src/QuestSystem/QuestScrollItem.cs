/*
 * One row in a quest list. It shows a quest's icon, name, target, reward and progress, offers
 * claiming once progress reaches the target, and sorts rows by progress. GetRootReference must be
 * called first so that ClaimReward can pass the claim to the owning QuestPanelManager.
 */
using System;
using Common.Utilities;
using Database;
using Managers.Inventory;
using UnityEngine;
using UnityEngine.UI;

namespace QuestSystem
{
	public class QuestScrollItem : MonoBehaviour, IComparable<QuestScrollItem>
	{
		[SerializeField]
		private RectTransform thisRectTransform;
		
		public GameObject clearSign;
		public GameObject completedSign;
		public GameObject buttonClaim;
		public GameObject claimCover;
		public GameObject clearCover;

		private QuestPanelManager rootPanel;
		
        private EQuestType questType;
        public EQuestType QuestType => questType;

		[SerializeField]
		private bool isMainQuest = true;

		private RewardAndGiftStruct reward;

		[Header("UI Components")]
		public Image imageQuestIcon;
		public Text textQuestName;
		public Text textDescription;
		[Space(5f)]
		public Image imageRewardIcon;
		public Text textRewardValue;
		[Space(5f)]
		public Slider questProgressBar;
		public Text textProgress;

		/// <summary>
		/// Sort key: the progress fill amount, or -1 for cleared quests.
		/// </summary>
		public float fillRate;

		public void GetRootReference(QuestPanelManager root, bool isMainQuest)
		{
			rootPanel = root;
			this.isMainQuest = isMainQuest;
		}

		public void PresentQuestData(EQuestType type, bool isClear, QuestElementUI elementStruct)
		{
			questType = type;
			imageQuestIcon.sprite = elementStruct.questIcon;
			textQuestName.text = elementStruct.questName;
			textDescription.text = elementStruct.description + " x" + elementStruct.targer;
			
			buttonClaim.SetActive(false);
			claimCover.SetActive(false);

			reward = elementStruct.reward;
			imageRewardIcon.sprite = Singleton<DatabaseManager>.Instance.ItemDatabaseManager.GetItemVisual(reward.rewardID).Icon;
			textRewardValue.text = reward.rewardValue.NumberToString();
			
			clearSign.SetActive(isClear);
			clearCover.SetActive(isClear);
			// Cleared quests show a full bar and a cleared suffix and move to the end of the list;
			// fillRate -1 keeps them below every open quest when sorted.
			if (isClear)
			{
				questProgressBar.value = 1;
				textProgress.text = string.Empty;
				textQuestName.text += " ( Mission Cleared! )";
				thisRectTransform.SetAsLastSibling();
				fillRate = -1f;
			}
			else
			{
				// Progress past the target is shown capped, so 7 of 5 reads 5/5, and the claim
				// button appears.
				if (elementStruct.playerProgress >= elementStruct.targer)
				{
					elementStruct.playerProgress = elementStruct.targer;
					buttonClaim.SetActive(true);
					claimCover.SetActive(true);
				}
				textProgress.text = $"{elementStruct.playerProgress}/{elementStruct.targer}";
				questProgressBar.value = elementStruct.questBarFillAmount;
				fillRate = elementStruct.questBarFillAmount;
			}
		}

		public Sprite GetRewardIcon()
		{
			return imageRewardIcon.sprite;
		}
		
		public string GetRewardValueText()
		{
			return textRewardValue.text;
		}

		public void ClaimReward()
		{
			// An item reward that would not fit stops the claim before the root panel is told.
			if (Singleton<InventoryManager>.Instance.IsItem(reward.rewardID))
			{
				if (Singleton<InventoryManager>.Instance.IsInventoryFull(reward.rewardValue))
				{
					return;
				}
			}
			
			rootPanel.ClaimSomeCompletedQuest(questType, isMainQuest);
			claimCover.SetActive(false);
		}

		public int CompareTo(QuestScrollItem other)
		{
			// Negated so sorting orders rows from the highest fill to the lowest, for example 0.8
			// before 0.3 before a cleared -1.
			return -fillRate.CompareTo(other.fillRate);
		}

		public void SetAsFisrt()
		{
			thisRectTransform.SetAsFirstSibling();
		}
    }
}

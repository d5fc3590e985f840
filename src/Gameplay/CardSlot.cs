/*
 * A face-down reward card. OpenSlot stores the reward, sets the count text, starts the flip
 * animation and marks the slot as opened. OnFlipHalf then shows the face: the opened sprite and a
 * light for the selected card, the missed sprite otherwise, and the reward icon.
 */
using Inventory.Models;
using Inventory.UIControler;
using UnityEngine;
using UnityEngine.UI;

namespace Gameplay
{
    public class CardSlot : MonoBehaviour
    {
        [SerializeField] private StorageSlotUi slotUI;
        [SerializeField] private IconVisualForReward iconVisualForReward;
        [SerializeField] private Image cardImage;
        [SerializeField] private Text textRewardCount;
        [SerializeField] private GameObject light;

        [SerializeField] private Sprite openedCardSprite;
        [SerializeField] private Sprite missedCardSprite;
        [SerializeField] private Animation flipAnim;

        private bool isOpened;
        private bool isSelectOne;
        private BaseItem item;
        private int itemCount;

        public bool IsOpened => isOpened;

        public void OpenSlot(BaseItem item, int rewardCount, bool isSelectOne)
        {
            // Repeat calls are ignored, so a card flips and takes a reward only once.
            if (isOpened) return;
            this.isSelectOne = isSelectOne;
            textRewardCount.text = CommonStaticFields.NumberToString(rewardCount);
            flipAnim.Play();
            isOpened = true;
            this.item = item;
            itemCount = rewardCount;
        }

        public void OnFlipHalf()
        {
            if (isSelectOne)
            {
                light.SetActive(true);
                cardImage.sprite = openedCardSprite;
            }
            else cardImage.sprite = missedCardSprite;

            // Resizes the image to the chosen sprite, since the opened and missed sprites are
            // swapped on the same Image.
            cardImage.SetNativeSize();

            iconVisualForReward.SetActive(true);
            // Uses the item and count stored by OpenSlot, so OpenSlot has to run before this.
            iconVisualForReward.ShowIcon(item, itemCount);
        }
    }
}

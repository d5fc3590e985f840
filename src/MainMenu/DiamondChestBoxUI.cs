/*
 * Draws one diamond chest box in one of three states chosen by an integer status, setting its
 * sprite, its localized label and an optional diamond amount.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MainMenu
{
    public class DiamondChestBoxUI : MonoBehaviour
    {
        [SerializeField]
        private Sprite openedTexture;

        [SerializeField]
        private Sprite availableTexture;

        [SerializeField]
        private Sprite notOpenedTexture;

        [SerializeField]
        private Image chestImage;

        [SerializeField]
        private Text diamondValue;

        [SerializeField]
        private Text chestStatus;

        public void ShowChestStatus(int day, int status, string gemValue = "")
        {
            // 0 is opened and shows gemValue, 1 is available and 2 is not yet reached; any other
            // value only triggers the resize below.
            switch (status)
            {
                case 0:
                    chestImage.sprite = openedTexture;
                    chestStatus.text = GameSettingManager.GetString("OpenedWord");
                    diamondValue.text = gemValue;
                    diamondValue.gameObject.SetActive(true);
                    break;
                case 1:
                    chestImage.sprite = availableTexture;
                    chestStatus.text = GameSettingManager.GetString("AvailableChest");
                    diamondValue.gameObject.SetActive(false);
                    break;
                case 2:
                    chestImage.sprite = notOpenedTexture;
                    // The unary plus makes day + 1 an int appended to the text, so day 0 shows the
                    // day word followed by 1.
                    chestStatus.text = GameSettingManager.GetString("DayWord") + +(day + 1);
                    diamondValue.gameObject.SetActive(false);
                    break;
            }

            // Resizes the image to match whichever sprite was just set.
            chestImage.SetNativeSize();
        }
    }
}

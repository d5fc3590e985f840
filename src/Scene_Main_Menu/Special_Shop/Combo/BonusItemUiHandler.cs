/*
 * Shows one bonus reward, setting its badge sprite and text colour from a BonusItemVisual, plus
 * the resource icon and amount.
 */
namespace Scene_Main_Menu.Special_Shop.Combo
{
    using UnityEngine;
    using UnityEngine.UI;
    using Scene_Main_Menu.Special_Shop.Data;
    public class BonusItemUiHandler : MonoBehaviour
    {
        [SerializeField]
        private Text valueText;
        [SerializeField]
        private Image image;
        [SerializeField]
        private Image imageResource;
        public void Refresh(BonusItemVisual visual, int value, Sprite img = null)
        {
            this.image.sprite = visual.Visual;
            image.SetNativeSize();
            // N0 adds group separators in the current culture and drops decimals, so 10000 becomes
            // "+ 10,000" under an English culture.
            this.valueText.text = string.Format("+ {0:N0}", value);
            valueText.color = visual.TextColor;
            this.imageResource.sprite = img;
        }
    }
}

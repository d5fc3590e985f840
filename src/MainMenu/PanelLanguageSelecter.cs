/*
 * Language picker panel that highlights the chosen language's button and previews the panel's own
 * labels in that language. The game language only changes when the player confirms. Opening the
 * panel syncs the selection with the current setting. Both confirming and the back press close the
 * panel through the panel holder.
 */
using System.Collections.Generic;
using GameEvent;
using PlayerData;
using UnityEngine;
using UnityEngine.UI;
using DatabaseManager = Database.DatabaseManager;

namespace MainMenu
{
    public class PanelLanguageSelecter : MonoBehaviour
    {
        [SerializeField] private Text txtLanguage;
        [SerializeField] private Text txtClose;
        [SerializeField] private Text txtChose;
        
        [SerializeField] private Sprite selectImage;
        [SerializeField] private Sprite nonSelectImage;
        
        [SerializeField] private List<Button> buttons;

        /// <summary>
        /// Used both as an index into buttons and as a Language value, so the button order must
        /// match the enum's values.
        /// </summary>
        private int selectedIndex = 0;


        private void OnEnable()
        {
            ApplicationHandler.AddBackPressListenner(Close, this.gameObject);
            
            // Starts from the active language, so reopening the panel discards an earlier
            // unconfirmed pick.
            selectedIndex = (int) GameSettingManager.currentLanguage;
            for (int i = 0; i < buttons.Count; i++)
            {
                buttons[i].image.sprite = i == selectedIndex ? selectImage : nonSelectImage;
            }
            PreviewLanguage();
        }

        /// <summary>
        /// Called with a button's index; it only changes the local highlight and preview, and the
        /// game language stays as it is until Change is called.
        /// </summary>
        public void SelectLanguage(int languageIndex)
        {
            selectedIndex = languageIndex;
            for (int i = 0; i < buttons.Count; i++)
            {
                buttons[i].image.sprite = i == selectedIndex ? selectImage : nonSelectImage;
            }
            PreviewLanguage();
        }

        public void Change()
        {
            EventDispatcherPortal.Dispatch(new ChangeLanguageEvent((Language) selectedIndex));
            Close();
        }

        public void Close()
        {
            // Close is also registered as the back-press handler in OnEnable, so both paths close
            // the panel the same way.
            PanelHolderManager.Instance.ClosePanel(GamePanel.SelectLanguage);
        }

        void PreviewLanguage()
        {
            // An index with no matching case leaves the labels showing whatever they last held.
            switch ((Language) selectedIndex)
            {
                case Language.ENG:
                    txtLanguage.text = "Languages";
                    txtClose.text = "Close";
                    txtChose.text = "Choose";
                    break;
                case Language.VIE:
                    txtLanguage.text = "Ngôn ngữ";
                    txtClose.text = "Đóng";
                    txtChose.text = "Chọn";
                    break;
                case Language.FRE:
                    txtLanguage.text = "La langue";
                    txtClose.text = "Fermer";
                    txtChose.text = "Choisi";
                    break;
                case Language.GER:
                    txtLanguage.text = "Sprache";
                    txtClose.text = "Schließen";
                    txtChose.text = "Wählte";
                    break;
                case Language.RUS:
                    txtLanguage.text = "язык";
                    txtClose.text = "Закрыть";
                    txtChose.text = "выбрал";
                    break;
            }
        }
    }
}

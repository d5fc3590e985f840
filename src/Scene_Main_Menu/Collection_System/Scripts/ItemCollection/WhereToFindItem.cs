/*
 * One "where to find" row. It shows the text and availability of a BaseShortcutData. Its go button
 * closes the item detail popup, publishes EnterShortcut and then opens the shortcut, in that
 * order.
 */
using GameEvent;
using GameEvent.Events;
using MapSystem.DataBase;
using MapSystem.Model;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Scene_Main_Menu.Collection_System.Scripts.ItemCollection
{
    public class WhereToFindItem : MonoBehaviour
    {
        [SerializeField]
        private Button goBtn;
        [SerializeField]
        private Text mapIdText;

        [HideInInspector]
        public BaseShortcutData ShortcutData;

        private void Awake()
        {
            goBtn.onClick.AddListener(() =>
            {
                MessageBroker.Default.Publish(new ClosePanelItemDetailEvent());
                MessageBroker.Default.Publish(new EnterShortcut());
                ShortcutData.OpenShortcut();
            });
        }

        /// <summary>
        /// ShortcutData must be assigned before this call, as PopupItemDetailInCollection does.
        /// </summary>
        public void RefreshUi()
        {
            goBtn.interactable = ShortcutData.IsAvaiable();
            mapIdText.text = ShortcutData.GetDetailString();
        }
    }
}

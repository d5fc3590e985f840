/*
 * Pages through the arena rules, showing each page's title, localized content and demo image from
 * ArenaManager. currentPage starts at 0 and Start draws it; NextPage and PrevPage change the index
 * and redraw. The next and previous buttons are enabled only where another page exists.
 */
using System;
using System.Text;
using Arena_System.Data;
using Assets.Scripts.Arena_System.Logic;
using Common.Utilities;
using GameEvent;
using UIControlder;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Arena_System.Ui
{
    public class ArenaRulesPanelUi : MonoBehaviour
    {
        [SerializeField] private Button btnClose;
        [SerializeField] private Button btnPrev;
        [SerializeField] private Button btnNext;
        [SerializeField] private Text   title;
        [SerializeField] private Text   content;
        [SerializeField] private Image  img;

        private ArenaManager arenaManager;

        int currentPage;
        int totalPage;

        private void Awake() { arenaManager = Singleton<ArenaManager>.Instance; }

        private void Start() { RefreshCurrentPage(); }

        private void OnEnable()
        {
            // While enabled, the device back press triggers the close button's click.
            ApplicationHandler.AddBackPressListenner(() => btnClose.onClick.Invoke(), btnClose.gameObject);
        }

        public void RefreshCurrentPage()
        {
            totalPage = arenaManager.TotalRule;
            var arenaRuleData = arenaManager.GetArenaRuleData(currentPage);
            // ContentText is a GameSettingManager string key; the looked-up text goes through
            // ReplaceSymboByNewLine before display.
            content.text = GameSettingManager.GetString(arenaRuleData.ContentText).ReplaceSymboByNewLine();
            title.text   = arenaRuleData.Title;

            // The scroll area is resized one frame later, after the new text is laid out;
            // AddTo(this) ties the subscription to this object's lifetime.
            Observable.TimerFrame(1).Subscribe(l => { content.transform.parent.GetComponent<UpdateScrollSize>().UpdateVerticalSizeBaseonChild(); }).AddTo(this);

            img.sprite = arenaRuleData.DemoSprite;

            btnNext.interactable = !IsLastPage();
            btnPrev.interactable = !IsFirstPage();
        }

        bool IsFirstPage() { return currentPage <= 0; }

        /// <summary>
        /// Pages are 0-based, so with TotalRule 4 the last page is index 3.
        /// </summary>
        bool IsLastPage() { return currentPage == totalPage - 1; }

        public void NextPage()
        {
            currentPage++;
            RefreshCurrentPage();
        }

        public void PrevPage()
        {
            currentPage--;
            RefreshCurrentPage();
        }

        public void Close() { EventDispatcherPortal.ShowUIWithCoverEvent(transform.rectTransform(), false); }
    }
}

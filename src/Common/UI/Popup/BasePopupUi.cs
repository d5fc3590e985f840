using System;
using System.Collections.Generic;
using GameEvent;
using UnityEngine;
using UnityEngine.UI;

namespace Common.UI.Popup
{
    // A popup with a title, a content text, a confirm and a close button; both buttons close it.
    public class BasePopupUi : MonoBehaviour
    {
        [SerializeField] protected Button btnConfirm;
        [SerializeField] private Button btnClose;
        [SerializeField] private Text textTitle;
        [SerializeField] private Text textContent;

        private readonly List<Action> confirmActions = new List<Action>();
        private bool initialized;

        public Button BtnClose
        {
            get
            {
                EnsureInit();
                return btnClose;
            }
        }

        protected virtual void Awake()
        {
            EnsureInit();
        }

        private void EnsureInit()
        {
            if (initialized) return;
            initialized = true;
            Init();
        }

        protected virtual void Init()
        {
            if (btnConfirm != null) btnConfirm.onClick.AddListener(OnConfirmClicked);
            if (btnClose != null) btnClose.onClick.AddListener(Close);
        }

        protected virtual void OnConfirmClicked()
        {
            foreach (var action in confirmActions.ToArray()) action?.Invoke();
            Close();
        }

        public void AddConfirmClickEvent(Action action)
        {
            EnsureInit();
            if (!confirmActions.Contains(action)) confirmActions.Add(action);
        }

        public void SetTitle(string title)
        {
            if (textTitle != null) textTitle.text = title;
        }

        public void SetContent(string content)
        {
            if (textContent != null) textContent.text = content;
        }

        protected void Close()
        {
            EventDispatcherPortal.ShowUIWithCoverEvent(transform.rectTransform(), false, true);
        }
    }
}

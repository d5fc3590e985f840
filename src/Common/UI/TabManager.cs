using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Common.UI
{
    // A row of tab buttons: a click marks its tab as the active one and runs the tab's callback.
    public class TabManager : MonoBehaviour
    {
        [SerializeField] private List<Button> tabButtons = new List<Button>();
        [SerializeField] private List<GameObject> activeMarks = new List<GameObject>();

        private readonly Dictionary<int, Action> callbacks = new Dictionary<int, Action>();

        public void SetCallBack(int tab, Action onClick)
        {
            callbacks[tab] = onClick;
            if (tab < tabButtons.Count && tabButtons[tab] != null)
            {
                tabButtons[tab].onClick.RemoveAllListeners();
                tabButtons[tab].onClick.AddListener(() => SetTabActive(tab));
            }
        }

        public void SetTabActive(int tab)
        {
            for (int i = 0; i < activeMarks.Count; i++)
                if (activeMarks[i] != null) activeMarks[i].SetActive(i == tab);
            if (callbacks.TryGetValue(tab, out var callback)) callback?.Invoke();
        }
    }
}

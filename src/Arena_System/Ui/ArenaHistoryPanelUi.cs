/*
 * Shows a scrollable list of past matches: match history when showMode is 0, offline history when
 * it is 1. The rows are rebuilt each time the panel is enabled. Row components are reused across
 * refreshes and extra rows are hidden. Disabling the panel in offline mode calls
 * PvPManager.CloseOfflineHistory.
 */
using System.Collections.Generic;
using GameEvent;
using Services;
using UIControlder;
using UniRx;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Arena_System.Ui
{
    public class ArenaHistoryPanelUi : MonoBehaviour
    {
        [SerializeField] private GameObject itemListPrefab;
        [SerializeField] private RectTransform listContainer;
        public int showMode = 0;
        private List<ArenaHistoryItemUi> itemUiList;
        private CompositeDisposable disposable = new CompositeDisposable();
        private PvPManager pvpManager;

        private void Awake()
        {
            pvpManager = GameSingleton.Instance.PvpManager;
            // The rows already under the container are collected once and reused as the pool.
            itemUiList = listContainer.GetListComponent<ArenaHistoryItemUi>();
        }

        private void OnEnable()
        {
            RefreshUi();
        }

        private void OnDisable()
        {
            disposable.Clear();
            if (showMode == 1)
            {
                pvpManager.CloseOfflineHistory();
            }
        }

        /// <summary>
        /// Rows returned in newList are added to the pool. The loop fills the first totalCount rows
        /// and hides the rest, so with 5 rows and 3 records, rows 3 and 4 stay hidden.
        /// </summary>
        public void RefreshUi()
        {
            var historyData = showMode == 0 ? pvpManager.MatchHistory : pvpManager.OfflineHistory;
            var totalCount = historyData.Count;
            var newList = new List<ArenaHistoryItemUi>();
            TrashMan.AddMissingItemToList(itemUiList.Count, totalCount,
                itemListPrefab, listContainer, out newList);
            itemUiList.AddRange(newList);
            for (var i = 0; i < itemUiList.Count; i++)
            {
                if (i < totalCount)
                {
                    itemUiList[i].matchResultData = historyData[i];
                    itemUiList[i].RefreshUi();
                }

                itemUiList[i].SetActive((i < totalCount));
            }

            // The scroll size is updated one frame later, after the row activation changes are in
            // place. Disabling the panel clears any pending timer.
            Observable.TimerFrame(1).Subscribe(l =>
            {
                listContainer.GetComponent<UpdateScrollSize>().UpdateVerticleLayout();
            }).AddTo(disposable);
        }

        public void Close()
        {
            EventDispatcherPortal.ShowUIWithCoverEvent(transform.rectTransform(), false, true, 230f);
        }
    }
}

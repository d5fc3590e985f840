/*
 * Lists every exchange receipt of the collect-item event in a scrolling container, together with
 * the event name, description and remaining time. Each enable schedules RefreshUi one frame later
 * and listens for RefreshCollectionPanelEvent to refresh again. OnDisable clears both, so a later
 * enable does not stack duplicate subscriptions. RefreshUi reuses the CollectItemReceiptUi rows
 * and creates more only when there are more receipts than rows.
 */
using DradaNo.Base.GameEvents;
using UnityEngine.UI;
using UnityEngine;
using System.Collections.Generic;
using UniRx;

namespace DradaNo.ColleciIteamEvent.UI
{
    public class CollectItemPanelUi : MonoBehaviour
    {
        [SerializeField]
        private Text eventNameText;

        [SerializeField]
        private Text eventDesText;

        [SerializeField]
        private Text eventTimeText;

        [SerializeField]
        private RectTransform container;

        [SerializeField]
        private GameObject itemUiPrefab;

        private List<CollectItemReceiptUi> uiList;

        private CollectItemEventManager manager;
        private CompositeDisposable disposable = new CompositeDisposable();

        private void Awake()
        {
            uiList = container.GetListComponent<CollectItemReceiptUi>();
        }

        public void RefreshUi()
        {
            if (manager == null)
                manager = Common.Utilities.Singleton<CollectItemEventManager>.Instance;

            var receipts = manager.GetExchangeRewardReceipts();
            var receiptCount = receipts.Count;

            var currentUiCount = uiList.Count;
            if (currentUiCount < receiptCount)
            {
                List<CollectItemReceiptUi> newUi = new List<CollectItemReceiptUi>();
                TrashMan.AddMissingItemToList(currentUiCount, receiptCount, itemUiPrefab, container, out newUi);
                uiList.AddRange(newUi);
            }

            // The receipt is assigned before RefreshUi because the row reads it there. Rows past
            // the receipt count are hidden, not removed.
            for (int i = 0; i < uiList.Count; i++)
            {
                if (i < receiptCount)
                {
                    uiList[i].receipt = receipts[i];
                    uiList[i].RefreshUi();
                }

                uiList[i].SetActivce(i < receiptCount);
            }

            eventNameText.text = manager.GetEventName();
            eventDesText.text = manager.GetEventDes();
            eventTimeText.text = string.Format("Event end: {0}", manager.GetRemainTime());

            // The scroll size is recomputed one frame later, after the rows above have been shown
            // or hidden. The timer is dropped if the panel is disabled first.
            Observable.TimerFrame(1).Subscribe(l =>
            {
                container.GetComponent<UIControlder.UpdateScrollSize>().UpdateVerticleLayout(false);
            }).AddTo(disposable);
        }

        private void OnEnable()
        {
            Observable.TimerFrame(1).Subscribe(l =>
            {
                RefreshUi();

            }).AddTo(disposable);

            MessageBroker.Default.Receive<RefreshCollectionPanelEvent>().Subscribe(OnGetRefreshPanelEvent).AddTo(disposable);
        }

        private void OnGetRefreshPanelEvent(RefreshCollectionPanelEvent refreshCollectionPanelEvent)
        {
            RefreshUi();
        }

        private void OnDisable()
        {
            // Clear disposes the pending timers and the event subscription, and leaves the
            // container usable for the next OnEnable.
            disposable.Clear();
        }
    }
}

/*
 * Runs the tower screen. On enable it refreshes the floor list one frame later and starts a
 * countdown to the daily reset that updates once a second. It opens the clear-reward popup when a
 * CleardFloorEvent arrives, and wires the device back key to the back button and the team picker.
 * All subscriptions share one CompositeDisposable, which is cleared on disable along with the
 * countdown coroutine.
 */
using Common;
using Common.Utilities;
using GameEvent;
using GameEvent.Events;
using Managers;
using MainMenu;
using System;
using System.Collections;
using System.Collections.Generic;
using Tower.Logic;
using Tower.UiControlder.ClearFloorUi;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
namespace Tower.UiControlder
{
    public class TowerSceneManager : MonoBehaviour
    {
        [SerializeField]
        private Button btnBack;

        [SerializeField]
        private TowerUiManager towerUiManager;

        [SerializeField]
        private RectTransform pickteamRectTransform;

        [SerializeField]
        private ClearFloorUiHandler clearFloorPopup;

        [SerializeField]
        private Text resetTimeText;

        private CompositeDisposable disposable = new CompositeDisposable();

        private void OnEnable()
        {
            // Deferring by one frame lets other components enabled in the same frame finish their
            // OnEnable before the list is built.
            Observable.TimerFrame(1)
                .Subscribe(
                    l =>
                    {
                        towerUiManager.Refresh();
                        StartCoroutine(CooldownReset());
                    })
                .AddTo(disposable);

            MessageBroker.Default.Receive<CleardFloorEvent>().Subscribe(OnGetClearFloor)
                .AddTo(disposable);

            // The back key fires the back button's own onClick, and the handler is tied to that
            // button's GameObject.
            ApplicationHandler.AddBackPressListenner(() => btnBack.GetComponent<Button>().onClick.Invoke(), btnBack.gameObject);
        }

        private void OnDisable()
        {
            StopAllCoroutines();
            disposable.Clear();
        }

        private void OnGetClearFloor(CleardFloorEvent cleardFloorEvent)
        {
            // The popup's floor and clear count are set first, because its Refresh runs a frame
            // later, after the show call below.
            clearFloorPopup.FlId = cleardFloorEvent.FloorId;

            clearFloorPopup.ClearCount = cleardFloorEvent.NumberClearCount;

            Observable.TimerFrame(1)
             .Subscribe(
                 l =>
                 {
                     clearFloorPopup.Refresh();
                 })
             .AddTo(disposable);

            EventDispatcherPortal.ShowUIWithCoverEvent(clearFloorPopup.transform.rectTransform(), true, true, 230f);
        }

        public void OpenPickTeamPanel()
        {

            EventDispatcherPortal.ShowUIWithCoverEvent(pickteamRectTransform, true, true, 230f);

            // Registers a back-key handler that hides the team picker again, tied to the picker's
            // GameObject.
            ApplicationHandler.AddBackPressListenner(() =>
            {
                EventDispatcherPortal.ShowUIWithCoverEvent(pickteamRectTransform, false, true, 230f);

            }, pickteamRectTransform.gameObject);
        }

        public void OnClickToBg()
        {
            MessageBroker.Default.Publish<CloseBtnClearBtn>(new CloseBtnClearBtn());
        }

        private IEnumerator CooldownReset()
        {
            yield return null;

            while (true)
            {
                long currentTime = DateTime.Now.Ticks;

                // The next reset is one day after the stored last reset, counted in ticks. For
                // example, a remaining diff worth 1.5 hours shows Reset in :01h : 30m : 00s.
                long nextTimeReset = TowerManager.Instance.UserData.LastTimeReset + TimeHelper.OneDay;

                long diff = nextTimeReset - currentTime;

                if (diff > 0)
                {
                    TimeSpan time = TimeSpan.FromTicks(diff);

                    string timeNextTower = string.Format("Reset in :{0:D2}h : {1:D2}m : {2:D2}s",
                        time.Hours,
                        time.Minutes,
                        time.Seconds);


                    resetTimeText.text = timeNextTower;
                }
                else
                {
                    // Once the reset time has passed, the text is cleared and CheckTimeResetTower
                    // is called every second until the stored reset time moves forward.
                    resetTimeText.text = string.Empty;

                    TowerManager.Instance.CheckTimeResetTower();
                }

                yield return CommonStaticFields.WaitForSeconds(1F);
            }
        }
    }
}

/*
 * Card for the event boss handled by NoelBossManager. Each time the card is enabled it fills the
 * boss time and reset texts, then asks the manager to check the reset time. A click opens the Boss
 * screen with the event boss type when the boss is available, and otherwise publishes a
 * not-available message popup.
 */
using BossSystem.Data;
using Common.Utilities;
using CommonComponents.Managers;
using GameEvent;
using DradaNo.SubEvents.NoelBoss.Logics;
using MainMenu;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using GameEvent.Events.Popup;

namespace MapSystem.UI_Controler.Boss_Select
{
    public class ChapterBossCardUi : MonoBehaviour
    {
        [SerializeField] private Text bossTime;
        [SerializeField] private Text bossResetTime;

        private void OnEnable()
        {
            var noelBossManager = Singleton<NoelBossManager>.Instance;
            bossTime.text = noelBossManager.GetBossTimeString();
            bossResetTime.text = noelBossManager.GetBossResetString();

            // The texts are filled before this check runs, so they show the state from before it.
            noelBossManager.CheckEventBossResetTime();
        }

        public void OnCardClicked()
        {
            NoelBossManager bossManager = Singleton<NoelBossManager>.Instance;
            if (bossManager.IsBossAvailable())
            {
                // The boss type is stored on StackSceneManager before the dispatch, so it is
                // already set when the Boss screen event is handled.
                StackSceneManager.Instance.BossTypeSelected = BossType.Event;
                Singleton<EventDispatcher>.Instance.Dispatch(new ShowMainMenuScreenEvent(ScreenMainMenu.Boss));
            }
            else
            {
                MessageBroker.Default.Publish(new OpenMessagePopupEvent("This mode is not available at the moment"));
            }
        }
    }
}

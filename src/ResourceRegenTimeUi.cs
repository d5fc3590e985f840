/*
 * Shows a minutes-and-seconds countdown to the next regeneration of one player resource, updated
 * once per real-time second by a coroutine started in OnEnable and stopped in OnDisable. The text
 * is blank when the resource is at or above PLAYER_RES_MAXVALUE, or when the next regen time has
 * already passed.
 */
using System;
using System.Collections;
using Common.Utilities;
using GameConfigs;
using PlayerData;
using UnityEngine;
using UnityEngine.UI;

public class ResourceRegenTimeUi : MonoBehaviour
{
    [SerializeField] private Text textTime;
    [SerializeField] private GameEvent.Events.PlayerResourceType resourceType;

    private IEnumerator Timer()
    {
        while (true)
        {
            var resourceValue = Singleton<PlayerManager>.Instance.GetValue(resourceType);
            var resourceThreshold = Singleton<GameConfigManager>.Instance.GetValue().PLAYER_RES_MAXVALUE;

            if (resourceValue < resourceThreshold)
            {
                // The next regen time is the last regen tick plus REGEN_TIME seconds in ticks,
                // compared against DateTime.Now.Ticks; with REGEN_TIME 300 and the last regen 100
                // seconds ago, 200 seconds remain, shown as 3m : 20s.
                var secondRegen = TimeHelper.OneSecond * Singleton<GameConfigManager>.Instance.GetValue().REGEN_TIME;
                var lastTimeRegen = Singleton<PlayerManager>.Instance.GetLastTimeRegen(resourceType);
                var nextTimeRegen = lastTimeRegen + secondRegen;

                var currentTicks = DateTime.Now.Ticks;

                var remainTicks = nextTimeRegen - currentTicks;

                if (remainTicks > 0)
                {
                    TimeSpan t = TimeSpan.FromTicks(remainTicks);
                    // Only the Minutes and Seconds components are shown, so whole hours do not
                    // appear.
                    string answer = string.Format("{0:N0}m : {1:N0}s", t.Minutes, t.Seconds);
                    textTime.text = answer;
                }
                else
                {
                    textTime.text = string.Empty;
                }
            }
            else
            {
                textTime.text = string.Empty;
            }

            // The real-time wait keeps the countdown running when Time.timeScale is zero.
            yield return new WaitForSecondsRealtime(1f);
        }
    }

    void OnEnable()
    {
        StartCoroutine(Timer());
    }

    private void OnDisable()
    {
        this.StopAllCoroutines();
    }
}

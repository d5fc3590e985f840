using System;
using BossSystem.Data;
using Common.Utilities;
using Database;
using DradaNo.Base;
using DradaNo.Base.GameEvents;
using GameConfigs;
using UniRx;

namespace DradaNo.SubEvents.NoelBoss.Logics
{
    // The Christmas event boss: open while the Christmas event runs and inside its time; a killed
    // event boss comes back DailyBossResetTime hours after its death, as the daily bosses do.
    public class NoelBossManager : Singleton<NoelBossManager>
    {
        public void WarmUp()
        {
        }

        private static BossDatabaseManager BossDatabaseManager => Singleton<DatabaseManager>.Instance.BossDatabaseManager;

        private static long RespawnTicks =>
            Singleton<GameConfigManager>.Instance.Config.DailyBossResetTime * TimeHelper.OneHour;

        public bool IsActive()
        {
            return Singleton<BRITERENEventManager>.Instance.IsEventActive(GameEventId.Cristmas);
        }

        public bool IsBossAvailable()
        {
            if (!IsActive()) return false;
            var e = Singleton<BRITERENEventManager>.Instance.GetEvent(GameEventId.Cristmas);
            var now = DateTime.Now.Ticks;
            return now >= e.StartTime && now <= e.EndTime;
        }

        public void CheckEventBossResetTime()
        {
            var bossList = BossDatabaseManager.BossListEvent;
            var dataList = BossDatabaseManager.BossData.EventBossData;
            var changed = false;
            for (int i = 0; i < dataList.Count && i < bossList.Count; i++)
            {
                var data = dataList[i];
                if (data.CurrentHp <= 0 && TimeHelper.GetDiffFromNowInTicks(data.DeathTime) >= RespawnTicks)
                {
                    data.CurrentHp = bossList[i].Attribute.Health;
                    data.DeathTime = -1;
                    changed = true;
                }
            }

            if (!changed) return;
            BossDatabaseManager.SaveData();
            MessageBroker.Default.Publish(new RefreshEventBoss());
        }

        public string GetBossTimeString()
        {
            var e = Singleton<BRITERENEventManager>.Instance.GetEvent(GameEventId.Cristmas);
            var remain = e == null ? 0 : e.EndTime - DateTime.Now.Ticks;
            if (remain <= 0) return "Event has finished";
            var time = TimeSpan.FromTicks(remain);
            return string.Format("Event ends in: {0}d :{1}h :{2}m", time.Days, time.Hours, time.Minutes);
        }

        public string GetBossResetString()
        {
            long next = 0;
            foreach (var data in BossDatabaseManager.BossData.EventBossData)
            {
                if (data.CurrentHp > 0) continue;
                var remain = RespawnTicks - TimeHelper.GetDiffFromNowInTicks(data.DeathTime);
                if (next == 0 || remain < next) next = remain;
            }

            if (next <= 0) return string.Empty;
            var time = TimeSpan.FromTicks(next);
            return string.Format("Boss back in: {0:D2}h : {1:D2}m : {2:D2}s", time.Hours, time.Minutes, time.Seconds);
        }
    }
}

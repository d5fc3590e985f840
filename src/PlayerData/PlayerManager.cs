using System;
using System.Collections.Generic;
using System.Linq;
using Common.Utilities;
using Database;
using GameConfigs;
using GameEvent;
using GameEvent.Events;
using GameEvent.Events.Popup;
using Gameplay;
using ShopHero2.Data;
using UniRx;

namespace PlayerData
{
    // The player's resources, counters and flags. A change raises MoneyValueChangeEvent on the
    // event dispatcher and on the message broker; stamina and power regenerate over time.
    public class PlayerManager : Singleton<PlayerManager>
    {
        public const int BUY_CHANCE_PER_DAY = 10;
        private static readonly PlayerResourceType[] RegenTypes = {PlayerResourceType.Stamina, PlayerResourceType.Power};

        public PlayerDatabaseManager GetDatabase()
        {
            return Singleton<DatabaseManager>.Instance.PlayerDatabaseManager;
        }

        private PlayerResources Resources => GetDatabase().PlayerResources;

        public void WarmUp()
        {
            RegenResources();
            ResetSoLanMuaStamina();
        }

        private void Update()
        {
            RegenResources();
        }

        private static void Raise(PlayerResourceType type)
        {
            var @event = new MoneyValueChangeEvent(type);
            Singleton<EventDispatcher>.Instance.Dispatch(@event);
            MessageBroker.Default.Publish(@event);
        }

        private static int Get<T>(Dictionary<T, int> values, T key)
        {
            return values.TryGetValue(key, out var value) ? value : 0;
        }

        public int GetValue(PlayerResourceType type)
        {
            return Get(Resources.Values, type);
        }

        public void SetResourceValue(PlayerResourceType type, int value)
        {
            Resources.Values[type] = value;
            GetDatabase().SaveData();
            Raise(type);
        }

        public bool IsValueVaild(PlayerResourceType type, int value, bool showPopup = false)
        {
            var valid = GetValue(type) >= value;
            if (!valid && showPopup) MessageBroker.Default.Publish(new OpenPopupOutOfResource(type));
            return valid;
        }

        public bool IsValueVaild(PlayerResourceWithValue cost, int multiplier = 1, bool showPopup = false)
        {
            return IsValueVaild(new List<PlayerResourceWithValue> {cost}, multiplier, showPopup);
        }

        public bool IsValueVaild(List<PlayerResourceWithValue> costs, int multiplier = 1, bool showPopup = false)
        {
            foreach (var group in costs.GroupBy(cost => cost.ResourceType))
                if (!IsValueVaild(group.Key, group.Sum(cost => cost.Value) * multiplier, showPopup))
                    return false;
            return true;
        }

        // Adds a signed amount: a negative one spends and is refused, changing nothing, when the
        // player has less.
        public bool ConsumeResourceValue(PlayerResourceType type, int delta, bool showPopup = false)
        {
            if (delta < 0 && !IsValueVaild(type, -delta, showPopup)) return false;
            if (Array.IndexOf(RegenTypes, type) >= 0) Regen(type, DateTime.Now.Ticks);
            Resources.Values[type] = GetValue(type) + delta;
            var totals = delta < 0 ? Resources.Used : Resources.Earned;
            totals[type] = Get(totals, type) + Math.Abs(delta);
            GetDatabase().SaveData();
            Raise(type);
            return true;
        }

        public bool ConsumeResourceValue(PlayerResourceWithValue cost, bool showPopup = false)
        {
            return ConsumeResourceValue(new List<PlayerResourceWithValue> {cost}, 1, showPopup);
        }

        // Pays every cost of the list (times the multiplier), or none when one is short.
        public bool ConsumeResourceValue(List<PlayerResourceWithValue> costs, int multiplier = 1, bool showPopup = false)
        {
            if (!IsValueVaild(costs, multiplier, showPopup)) return false;
            foreach (var cost in costs) ConsumeResourceValue(cost.ResourceType, -cost.Value * multiplier);
            return true;
        }

        public int TotalResourceEarned(PlayerResourceType type)
        {
            return Get(Resources.Earned, type);
        }

        public int TotalResourceUsed(PlayerResourceType type)
        {
            return Get(Resources.Used, type);
        }

        public long GetLastTimeRegen(PlayerResourceType type)
        {
            return Resources.LastTimeRegen.TryGetValue(type, out var ticks) ? ticks : DateTime.Now.Ticks;
        }

        private void RegenResources()
        {
            var now = DateTime.Now.Ticks;
            foreach (var type in RegenTypes)
                if (Regen(type, now))
                {
                    GetDatabase().SaveData();
                    Raise(type);
                }
        }

        // One point every REGEN_TIME seconds while below the maximum; at the maximum the clock waits.
        private bool Regen(PlayerResourceType type, long now)
        {
            var config = Singleton<GameConfigManager>.Instance.GetValue();
            var max = config.PLAYER_RES_MAXVALUE;
            var period = TimeHelper.OneSecond * config.REGEN_TIME;
            var value = GetValue(type);
            if (value >= max || period <= 0 || !Resources.LastTimeRegen.TryGetValue(type, out var last))
            {
                Resources.LastTimeRegen[type] = now;
                return false;
            }
            var points = (now - last) / period;
            if (points <= 0) return false;
            var gained = (int) Math.Min(points, max - value);
            Resources.Values[type] = value + gained;
            Resources.LastTimeRegen[type] = value + gained >= max ? now : last + points * period;
            return true;
        }

        // Gives back the day's chances to buy stamina and power once a new day has begun.
        public void ResetSoLanMuaStamina()
        {
            if (Resources.LastBuyChanceReset >= DateTime.Today.Ticks) return;
            Resources.LastBuyChanceReset = DateTime.Today.Ticks;
            Resources.Values[PlayerResourceType.DemiStamina] = BUY_CHANCE_PER_DAY;
            Resources.Values[PlayerResourceType.DemiPower] = BUY_CHANCE_PER_DAY;
            GetDatabase().SaveData();
            Raise(PlayerResourceType.DemiStamina);
            Raise(PlayerResourceType.DemiPower);
        }

        public int GetNPRewardDay()
        {
            return GetDatabase().RewardData.npRewardDay;
        }

        public void SetNPRewardClaimed(int day)
        {
            var rewardData = GetDatabase().RewardData;
            rewardData.npRewardDay = day + 1;
            rewardData.LastimeGetNpReward = DateTime.Today.Ticks;
            GetDatabase().SaveData();
        }

        public bool IsGetChestReward(int chestId)
        {
            return Resources.ClaimedChests.Contains(chestId);
        }

        public void SetChestRewardClaimed(int chestId)
        {
            if (IsGetChestReward(chestId)) return;
            Resources.ClaimedChests.Add(chestId);
            GetDatabase().SaveData();
        }

        public bool IsSpellUnlock(SpellType type)
        {
            return Resources.UnlockedSpells.Contains(type);
        }

        public void SetSpellUnlock(SpellType type)
        {
            Resources.UnlockedSpells.Add(type);
            GetDatabase().SaveData();
        }

        public void AddPlayCountValue(int value)
        {
            SetPlayCountValue(Resources.PlayCount + value);
        }

        public int GetUserPlayCountValue()
        {
            return Resources.PlayCount;
        }

        public void SetPlayCountValue(int value)
        {
            Resources.PlayCount = value;
            GetDatabase().SaveData();
        }

        public int GetHeroShop2PackBuyCount(HeroShop2PackId packId)
        {
            return Get(Resources.HeroShop2PackBuyCount, packId);
        }

        public void AddHeroShop2PackBuyCount(HeroShop2PackId packId, int value)
        {
            Resources.HeroShop2PackBuyCount[packId] = GetHeroShop2PackBuyCount(packId) + value;
            GetDatabase().SaveData();
        }

        public bool IsContainFbId(string id)
        {
            return Resources.FbIds.Contains(id);
        }

        public void AddFbId(string id)
        {
            if (IsContainFbId(id)) return;
            Resources.FbIds.Add(id);
            GetDatabase().SaveData();
        }
    }
}

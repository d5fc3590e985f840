using Common.Utilities;
using CommonComponents.UiControler;
using GameEvent.Events;
using PlayerData;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.Core
{
    [Collection("Engine")]
    public class J07_TopBarCounters : GameTest
    {
        private static (T ui, Text text) Counter<T>(PlayerResourceType type) where T : BasePlayerResourceUi
        {
            var go = new GameObject(typeof(T).Name);
            go.SetActive(false);
            var text = new GameObject("Value").AddComponent<Text>();
            var ui = go.AddComponent<T>();
            EngineHost.Set(ui, "_resourceType", type);
            EngineHost.Set(ui, "TextValue", text);
            go.SetActive(true);
            return (ui, text);
        }

        [Fact]
        public void CountersShowThePlayersValuesAndFollowTheirChanges()
        {
            var player = Singleton<PlayerManager>.Instance;
            player.SetResourceValue(PlayerResourceType.Gold, 1200);
            player.SetResourceValue(PlayerResourceType.Stamina, 10);
            var gold = Counter<GoldValueUi>(PlayerResourceType.Gold);
            var stamina = Counter<StaminaValueUi>(PlayerResourceType.Stamina);
            var regenGo = new GameObject("Regen");
            regenGo.SetActive(false);
            var regenText = new GameObject("Time").AddComponent<Text>();
            EngineHost.Set(regenGo.AddComponent<ResourceRegenTimeUi>(), "textTime", regenText);
            EngineHost.Set(regenGo.GetComponent<ResourceRegenTimeUi>(), "resourceType", PlayerResourceType.Stamina);
            regenGo.SetActive(true);
            SceneBuilder.Frames(3);

            Assert.Equal($"{1200:N0}", gold.text.text);
            Assert.Equal("10/50", stamina.text.text);
            Assert.EndsWith("s", regenText.text);

            player.ConsumeResourceValue(PlayerResourceType.Gold, -200);
            player.ConsumeResourceValue(PlayerResourceType.Stamina, 40);
            EngineHost.Run(1.5f);

            Assert.Equal($"{1000:N0}", gold.text.text);
            Assert.Equal("50/50", stamina.text.text);
            Assert.Equal(string.Empty, regenText.text);

            gold.ui.gameObject.SetActive(false);
            player.ConsumeResourceValue(PlayerResourceType.Gold, -500);
            Assert.Equal($"{1000:N0}", gold.text.text);
        }
    }
}

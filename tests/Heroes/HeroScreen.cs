using System.Collections.Generic;
using Common.Utilities;
using Hero.Manager;
using Hero.UI_Controler;
using Inventory.UIControler;
using Scene_Main_Menu.Special_Shop.Data;
using UnityEngine;
using UnityEngine.UI;

namespace Tests.Heroes
{
    // The hero screen of the "Main Menu" scene: HeroUiManager with its hero list, hero view and
    // buttons, on a started HeroManager.
    public static class HeroScreen
    {
        public static HeroUiManager Build()
        {
            HeroesScene.GameSingleton();
            Singleton<HeroManager>.Instance.Warmup();
            EngineHost.Step();
            var icon = EngineHost.CreatePrefab("Hero Icon");
            icon.AddComponent<Image>();
            icon.AddComponent<Button>();
            var screen = SceneBuilder.Build<HeroUiManager>("Hero Screen", ui =>
            {
                EngineHost.Set(ui, "_goPanelHeroInfo", SceneBuilder.Build<HeroInfoUi>("Hero Info").gameObject);
                EngineHost.Set(ui, "_goBtnAssignHero", SceneBuilder.Build<Button>("Assign").gameObject);
                EngineHost.Set(ui, "_goBtnRemoveHero", SceneBuilder.Build<Button>("Remove").gameObject);
                EngineHost.Set(ui, "dataShopHero", ScriptableObject.CreateInstance<ShopHeroData>());
                EngineHost.Set(ui, "_scrollList", SceneBuilder.Build<HeroScrollList>("Hero List", list => EngineHost.Set(list, "iconPrefab", icon)));
            });
            EngineHost.Step();
            EngineHost.Step();
            return screen;
        }

        public static Button Field(HeroUiManager screen, string name) =>
            ((GameObject) typeof(HeroUiManager).GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(screen)).GetComponent<Button>();

        public static void ClickHero(HeroUiManager screen, Hero.Data.HeroId id)
        {
            var list = (HeroScrollList) typeof(HeroUiManager).GetField("_scrollList", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(screen);
            var container = (RectTransform) typeof(HeroScrollList).GetField("container", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(list);
            container.GetChild(screen.GetHeroScrollIndex(id)).GetComponent<Button>().onClick.Invoke();
        }

        public static List<Hero.Data.HeroId> Shown(HeroUiManager screen)
        {
            var list = (HeroScrollList) typeof(HeroUiManager).GetField("_scrollList", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(screen);
            var shown = new List<Hero.Data.HeroId>();
            foreach (var id in list.HeroList.Keys)
                if (list.GetHeroIndexIcon(id) >= 0) shown.Add(id);
            return shown;
        }
    }
}

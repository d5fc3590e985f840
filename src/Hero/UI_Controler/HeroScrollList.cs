using System.Collections.Generic;
using System.Linq;
using Common.Utilities;
using Database;
using GameEvent;
using GameEvent.Events.Hero;
using Hero.Data;
using Hero.Models;
using UnityEngine;
using UnityEngine.UI;

namespace Hero.UI_Controler
{
    // The hero list of the hero screen: one icon button a hero, strongest first; a click selects
    // the hero through IconHeroClickEvent.
    public class HeroScrollList : MonoBehaviour
    {
        [SerializeField] private RectTransform container;
        [SerializeField] private GameObject iconPrefab;

        private readonly List<BaseHero> _shownHeroes = new List<BaseHero>();

        public Dictionary<HeroId, BaseHero> HeroList { get; set; } = new Dictionary<HeroId, BaseHero>();

        public void RefreshUi()
        {
            _shownHeroes.Clear();
            _shownHeroes.AddRange(HeroList.Values.Where(hero => hero != null).OrderByDescending(hero => hero));
            while (container.childCount < _shownHeroes.Count)
            {
                Instantiate(iconPrefab, container);
            }

            for (int i = 0; i < container.childCount; i++)
            {
                var icon = container.GetChild(i).gameObject;
                icon.SetActive(i < _shownHeroes.Count);
                if (i < _shownHeroes.Count) ShowIcon(icon, _shownHeroes[i]);
            }
        }

        public void RefreshHero(HeroId id)
        {
            var index = GetHeroIndexIcon(id);
            if (index >= 0 && HeroList.TryGetValue(id, out var hero))
            {
                _shownHeroes[index] = hero;
                ShowIcon(container.GetChild(index).gameObject, hero);
            }
        }

        public int GetHeroIndexIcon(HeroId id)
        {
            return _shownHeroes.FindIndex(hero => hero.HeroId == id);
        }

        private void ShowIcon(GameObject icon, BaseHero hero)
        {
            var image = icon.GetComponent<Image>();
            var iconList = Singleton<DatabaseManager>.Instance.HeroDatabaseManager.VisualCategory.HeroIconList;
            if (image != null && iconList.TryGetValue(hero.HeroId, out var sprite)) image.sprite = sprite;
            var button = icon.GetComponent<Button>();
            if (button == null) return;
            button.onClick.RemoveAllListeners();
            button.onClick.AddListener(() => Singleton<EventDispatcher>.Instance.Dispatch(new IconHeroClickEvent(hero)));
        }
    }
}

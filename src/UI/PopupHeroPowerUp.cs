using System.Collections.Generic;
using Common.Utilities;
using Database;
using GameEvent;
using GameEvent.Events.Hero;
using Hero.Data;
using Hero.Manager;
using Inventory.UIControler;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    // The star-up ("power up") popup: shows what the next star costs and pays it.
    public class PopupHeroPowerUp : MonoBehaviour
    {
        [SerializeField] private Text textStar;
        [SerializeField] private List<IconVisualForReward> costIcons = new List<IconVisualForReward>();
        [SerializeField] private Button btnUpgrade;

        private HeroId _heroId;

        private void Awake()
        {
            if (btnUpgrade != null) btnUpgrade.onClick.AddListener(Upgrade);
        }

        public void Refresh(HeroId heroId)
        {
            _heroId = heroId;
            var hero = Singleton<HeroManager>.Instance.GetHero(heroId);
            if (hero == null) return;
            if (textStar != null) textStar.text = hero.HeroStar + " > " + (hero.HeroStar + 1);
            var material = Singleton<DatabaseManager>.Instance.HeroDatabaseManager.GetupgradeData(hero.HeroStar);
            var costs = material.UpgradeCostList ?? new List<PlayerResourceWithValue>();
            var itemDatabase = Singleton<DatabaseManager>.Instance.ItemDatabaseManager;
            for (int i = 0; i < costIcons.Count; i++)
            {
                costIcons[i].SetActive(i <= costs.Count);
                if (i < costs.Count) costIcons[i].ShowIcon(itemDatabase.GetResourceItemId(costs[i].ResourceType), costs[i].Value);
                else if (i == costs.Count && material.HeroFragmentValue != null) costIcons[i].ShowIcon(material.HeroFragmentValue);
            }
        }

        public void Upgrade()
        {
            var heroManager = Singleton<HeroManager>.Instance;
            var hero = heroManager.GetHero(_heroId);
            if (hero == null) return;
            var star = hero.HeroStar;
            heroManager.UpgradeHero(_heroId, Singleton<DatabaseManager>.Instance.HeroDatabaseManager.GetupgradeData(star));
            if (hero.HeroStar > star)
            {
                Singleton<EventDispatcher>.Instance.Dispatch(new HeroUpgradeEvent(_heroId));
                gameObject.SetActive(false);
            }
        }
    }
}

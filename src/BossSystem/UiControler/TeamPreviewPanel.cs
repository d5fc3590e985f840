using System.Collections.Generic;
using Hero.Models;
using Hero.UI_Controler;
using UnityEngine;

namespace BossSystem.UiControler
{
    // Shows a team, one hero visual a slot; slots beyond the team are hidden.
    public class TeamPreviewPanel : MonoBehaviour
    {
        [SerializeField] private List<HeroVisualUIManager> heroSlots = new List<HeroVisualUIManager>();

        public void RefreshUi(List<BaseHero> heroes)
        {
            for (int i = 0; i < heroSlots.Count; i++)
            {
                if (i < heroes.Count) heroSlots[i].Hero = heroes[i];
                heroSlots[i].gameObject.SetActive(i < heroes.Count);
            }
        }
    }
}

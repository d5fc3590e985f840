using Hero.Models;
using Hero.UI_Controler;
using UnityEngine;

namespace LuckySummon.Ui
{
    // Shows a hero that was just received.
    public class PopupShowHero : MonoBehaviour
    {
        [SerializeField] private HeroVisualUIManager heroVisual;

        public BaseHero Hero { get; set; }

        public void Refresh()
        {
            if (heroVisual != null) heroVisual.Hero = Hero;
        }
    }
}

/*
 * Declares an empty HeroShop2Events class and an event struct that carries a hero's data and
 * whether its card is selected.
 */
namespace ShopHero2
{
    using Common.Utilities;
    using Data;
    using GameEvent.Events.Popup;
    using Managers;
    using UniRx;
    using UnityEngine;
    using Hero.Models;

    public class HeroShop2Events
    {
    }

    public struct HS2EventOnHeroCardSelected
    {
        public bool IsSelected;
        public MinimalHeroData HeroData;

        public HS2EventOnHeroCardSelected(bool isSelected, MinimalHeroData heroData)
        {
            IsSelected = isSelected;
            HeroData = heroData;
        }
    }
}

using System;
using Hero.Manager;
using Hero.Models;
using Services;
using UniRx;
using UnityEngine;

namespace Arena_System.Data
{
    [Serializable]
    public class ArenaShopHeroItem : BaseArenaShopItem
    {
        [SerializeField]
        MinimalHeroData heroData;

        public MinimalHeroData HeroData
        {
            get => heroData;
            set => heroData = value;
        }

        //overide
        public override void RequestPurchaseItem()
        {
            if (IsAvaiable(true))
            {
                var _PvpManager = GameSingleton.Instance.PvpManager;
                _PvpManager.RequestUserMedals(price);

                MessageBroker.Default.Publish(new Arena_System.Logic.ArenaEvents(Arena_System.Logic.ArenaEvent.ShowLoading));
            }
        }

        public override void OnItemPurchase()
        {
            MessageBroker.Default.Publish(new Arena_System.Logic.ArenaEvents(Arena_System.Logic.ArenaEvent.HideLoading));
            var _HeroManager = HeroManager.Instance;
            _HeroManager.AddHero(heroData, true);
            MessageBroker.Default.Publish(new Arena_System.Ui.Shop.RefreshArenaShopEvent());
        }

        public override bool IsAvaiable(bool showMessage = false)
        {
            var _HeroManager = HeroManager.Instance;
            var _PvpManager = GameSingleton.Instance.PvpManager;

            var _IsContainHero = _HeroManager.IsContainHero(heroData.id);
            if (_IsContainHero)
            {
                if (showMessage)
                {
                    MessageBroker.Default.Publish(new GameEvent.Events.Popup.OpenMessagePopupEvent("You already own this hero"));
                }

                return false;
            }
            var _IsEnoughMedal = _PvpManager.IsEnoughMedal(price);

            if (!_IsEnoughMedal)
            {
                if (showMessage)
                {
                    MessageBroker.Default.Publish(new GameEvent.Events.Popup.OpenMessagePopupEvent("You need more Medal of Honor"));
                }

                return false;
            }


            return true;
        }
        

        public override string GetDisplayName()
        {
            var _HeroDatabaseManager = Database.DatabaseManager.Instance.HeroDatabaseManager;
            var _Hero = _HeroDatabaseManager.GetHeroById(heroData.id);
            return _Hero.HeroName;
        }


        public override string GetDetail()
        {
            return base.GetDetail();
        }
    }
}

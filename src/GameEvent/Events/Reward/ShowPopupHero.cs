using GameEvent.Contracts;
using Hero.Data;

namespace GameEvent.Events.Reward
{
    public class ShowPopupHero : IGameEvent
    {
        public HeroId HeroRewardId;
        public int HeroStar;
        public int HeroLevel;

        public ShowPopupHero(HeroId heroRewardId, int heroStar, int heroLevel)
        {
            HeroRewardId = heroRewardId;
            HeroStar = heroStar;
            HeroLevel = heroLevel;
        }
    }
}

using Hero.Data;
using GameEvent.Contracts;

namespace GameEvent.Events.Inventory
{
    public class OpenPopupHeroLevelUpComplete : IGameEvent
    {
        public HeroId HeroId;
        public int CurrentStar;
        public int NewLevel;
        public int GainLevel;

        public OpenPopupHeroLevelUpComplete(HeroId heroId, int currentStar, int newLevel, int gainLevel)
        {
            HeroId = heroId;
            CurrentStar = currentStar;
            NewLevel = newLevel;
            GainLevel = gainLevel;
        }
    }
}

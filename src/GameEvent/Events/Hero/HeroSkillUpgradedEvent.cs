using Hero.Data;
using GameEvent.Contracts;

namespace GameEvent.Events.Hero
{
    public class HeroSkillUpgradedEvent : IGameEvent
    {
        public HeroId HeroId;
        public int SkillId;
        public int SkillNewLevel;

        public HeroSkillUpgradedEvent(HeroId heroId, int skillId, int skillNewLevel)
        {
            HeroId = heroId;
            SkillId = skillId;
            SkillNewLevel = skillNewLevel;
        }
    }
}

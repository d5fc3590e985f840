using Hero.Data;
using GameEvent.Contracts;

namespace GameEvent.Events.Hero
{
    public class HeroSkillIconClickedEvent : IGameEvent
    {
        public HeroId HeroId;
        public int SkillId;
        public int SkillLevel;

        public HeroSkillIconClickedEvent(HeroId heroId, int skillId, int skillLevel)
        {
            HeroId = heroId;
            SkillId = skillId;
            SkillLevel = skillLevel;
        }
    }
}

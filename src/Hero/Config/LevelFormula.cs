using System.Collections.Generic;
using Common.Utilities;
using GameConfigs;
using Gameplay;
using Hero.Models;

namespace Hero.Config
{
    // Exp tables per star: entry level-1 is the exp a hero of that star needs to reach the level
    // from the one below; a hero's exp counts toward its next level.
    public class LevelFormula
    {
        public Dictionary<int, SingleValueConfig> ExpPerLevelConfig = new Dictionary<int, SingleValueConfig>();

        public int GetExpForLevel(int star, int level)
        {
            return (int) ExpPerLevelConfig[star].GetIndexValue(level - 1);
        }

        public int GetTotalExp(int star, int fromLevel, int toLevel)
        {
            int total = 0;
            for (int level = fromLevel + 1; level <= toLevel; level++)
            {
                total += GetExpForLevel(star, level);
            }

            return total;
        }

        public PredictLevelStruct LevelPredict(BaseHero hero, int gainExp)
        {
            return LevelPredict(hero.HeroStar, hero.HeroLevel, hero.HeroExp, gainExp);
        }

        public PredictLevelStruct LevelPredict(int star, int level, int exp, int bonusExp)
        {
            int maxLevel = Singleton<GameConfigManager>.Instance.GetValue().HERO_LEVEL_MAX;
            exp += bonusExp;
            while (level < maxLevel && exp >= GetExpForLevel(star, level + 1))
            {
                exp -= GetExpForLevel(star, level + 1);
                level++;
            }

            return new PredictLevelStruct {LevelPredict = level, ExpPredict = level >= maxLevel ? 0 : exp};
        }
    }
}

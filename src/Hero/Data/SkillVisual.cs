using System;
using System.Collections.Generic;
using SkillSystem.Data;

namespace Hero.Data
{
    [Serializable]
    public class SkillVisual
    {
        public HeroId heroId;
        public List<SkillVisualData> Skills = new List<SkillVisualData>();
    }
}

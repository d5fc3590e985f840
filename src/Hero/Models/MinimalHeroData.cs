using System;
using System.Collections.Generic;
using Hero.Data;

namespace Hero.Models
{
    [Serializable]
    public class MinimalHeroData
    {
        public HeroId id;
        public int star = 1;
        public int level = 1;
        public List<int> skillLevel = new List<int>();
        public List<int> items = new List<int>();
        public List<AttributeFactor> AttributeFactorList;
    }
}

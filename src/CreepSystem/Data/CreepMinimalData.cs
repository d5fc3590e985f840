using System;
using System.Collections.Generic;
using CreepSystem.Models;
using Hero.Models;

namespace CreepSystem.Data
{
    [Serializable]
    public class CreepMinimalData
    {
        public CreepId CreepId;
        public int CreepLevel = 1;
        public List<AttributeFactor> AttributeFactorList;
    }
}

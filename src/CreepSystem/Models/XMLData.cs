/*
 * Serializable pairing of a creep id with its growth and base attributes, plus a BaseCreepModel
 * subclass carrying one extra attribute field.
 */
using Hero.Models;

namespace CreepSystem.Models
{
    [System.Serializable]
    public class CreepAttributeData
    {
        public CreepId Id;
        public BaseAttribute GainAttribute;
        public HeroAttribute CreepAttribute;
        
    }
    public class CreepModel : BaseCreepModel
    {
        private HeroAttribute _baseAttribute;
        
        
        public CreepModel(CreepId creepId, int creepLevel)
        {
            
        }
    }					
}

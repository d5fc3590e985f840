/*
 * Passive that sets the Valentine stat manager's resist against damage taken. GetSkillStatsOnLevel
 * stores the level's value, and Start passes on whatever value was stored at that time; later
 * level changes are not sent on from this class.
 */
using UnityEngine;

namespace Gameplay
{
    public class ValentineSexy : HeroSkill
    {
        [SerializeField]
        private ValentineStatManager valentineStatManager;

        [SerializeField]
        private SingleValueConfig takenDamageResistData;

        private float takenDamageResistValue; 

        protected override void Start()
        {
            base.Start();
            valentineStatManager.SetDamageTakenResist(takenDamageResistValue);
            
        }

        public override void GetSkillStatsOnLevel(int level)
        {
            base.GetSkillStatsOnLevel(level);
            takenDamageResistValue = takenDamageResistData.GetIndexValue(level);
        }
    }
}

/*
 * Stat manager that runs the normal damage handling, then forwards each hit to the reactive armor
 * passive.
 */
using UnityEngine;

namespace Gameplay
{
    public class TimbersawStatManager : HeroStatsManager
    {
        [SerializeField]
        private TimberPassive_ReactiveArmor _timberPassive;

        public override void GetDamaged(SSkillDamages structDamages)
        {
            base.GetDamaged(structDamages);
            this._timberPassive.OnGetDamage(structDamages);
        }
    }
}

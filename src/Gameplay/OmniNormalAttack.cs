/*
 * Melee normal attack that passes each target to the degen aura after the normal hit, so the aura
 * may apply its attack-speed and move-speed debuffs.
 */
using UnityEngine;

namespace Gameplay
{
    // OmniNormalAttack
    public class OmniNormalAttack : NormalMeleeAttack
    {
        [SerializeField]
        OmniDegenAura omniPassive;


        public override void AffectOnTarget(ISkillAffectReceiver affectReceiver)
        {
            base.AffectOnTarget(affectReceiver);
            omniPassive.AffectOnTarget(affectReceiver);
        }
    }
}

/*
 * Turret skill that grants an armor buff. OnStartSkill points a SkillAffectSender at this skill
 * and places it at x = 0 on the turret's height. Each trigger starts the cooldown and activates
 * the sender so receivers get armorBuff through AffectOnTarget. A pooled effect also plays at
 * fxPosition.
 */
using UnityEngine;
using Common.Pooling;
using Gameplay.Combat.Projectile;

namespace Gameplay.Combat
{
    public class Turret5Skill2 : TurretSkill
    {
        [SerializeField]
        SkillAffectSender affecter;

        [SerializeField]
        PairValueConfig armorBuffData;
        [SerializeField]
        SStatEffect armorBuff;
        [SerializeField]
        ObjectPoolItem fxBuffItem;
        [SerializeField]
        Vector3 fxPosition;

        public override void GetSkillLevel(int skillLevel)
        {
            base.GetSkillLevel(skillLevel);
            // Value and duration are both read from the same level entry of armorBuffData.
            armorBuff.value = armorBuffData.GetValueAndDurationStats(skillLevel).value;
            armorBuff.duration = armorBuffData.GetValueAndDurationStats(skillLevel).duration;
        }

        public override void OnStartSkill()
        {
            base.OnStartSkill();
            // The sender's layer is set from the negated ally flag before the sender is bound to
            // this skill.
            affecter.SetLayerOnParty(!character.IsAlly);
            affecter.SetAffacterStuff(this);
            (affecter).transform.position = new Vector3(0, character.Transform.position.y);
        }

        public override void AffectOnTarget(ISkillAffectReceiver affectReceiver)
        {
            affectReceiver.GetBuffs(armorBuff);
        }

        public override void OnTriggerSkill()
        {
            StartCooldown();
            affecter.SetActive(true);
            var fx = GetFxBuff();
            // The effect is skipped when the pooled object has no ParticleExplosionProjectile.
            if (fx != null)
            {
                fx.Enable(true, fxPosition);
            }
        }

        ParticleExplosionProjectile GetFxBuff()
        {
            var obj = ObjectPooler.Instance.GetPooledObject(fxBuffItem);
            return obj.GetComponent<ParticleExplosionProjectile>();
        }
    }
}

/*
 * Turret skill that grants an attack-speed buff. OnStartSkill points a SkillAffectSender at this
 * skill and places it at x = 0 on the turret's height. Each trigger starts the cooldown and
 * activates the sender, and AffectOnTarget gives the buff to each receiver it reaches. A pooled
 * effect also plays at fxPosition.
 */
using UnityEngine;
using Common.Pooling;
using Gameplay.Combat.Projectile;

namespace Gameplay.Combat
{
    public class Turret4Skill2 : TurretSkill
    {
        [SerializeField]
        SkillAffectSender affecter;

        [SerializeField]
        PairValueConfig atkSpeedData;
        [SerializeField]
        SStatEffect atkSpeedBuff;
        [SerializeField]
        ObjectPoolItem fxAtkSpeedItem;
        [SerializeField]
        Vector3 fxPosition;

        public override void GetSkillLevel(int skillLevel)
        {
            base.GetSkillLevel(skillLevel);
            // Value and duration both come from the same level entry of atkSpeedData.
            atkSpeedBuff.value = atkSpeedData.GetValueAndDurationStats(skillLevel).value;
            atkSpeedBuff.duration = atkSpeedData.GetValueAndDurationStats(skillLevel).duration;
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
            affectReceiver.GetBuffs(atkSpeedBuff);
        }

        public override void OnTriggerSkill()
        {
            StartCooldown();
            affecter.SetActive(true);
            var fx = GetFxAtkSpeedBuff();
            // The effect is skipped when the pooled object has no ParticleExplosionProjectile.
            if (fx != null)
            {
                fx.Enable(true, fxPosition);
            }
        }

        ParticleExplosionProjectile GetFxAtkSpeedBuff()
        {
            var obj = ObjectPooler.Instance.GetPooledObject(fxAtkSpeedItem);
            return obj.GetComponent<ParticleExplosionProjectile>();
        }
    }
}

/*
 * A turret's healing skill. Each trigger starts the cooldown, enables the sender placed at x 0 on
 * the character's height, and plays a pooled healing effect at fxHealingPos. Every receiver the
 * sender reaches gets the level's healing effect as a buff.
 */
namespace Gameplay.Combat
{
    using Common.Pooling;
    using Gameplay.Combat.Projectile;
    using UnityEngine;

    public class Turret3Skill1 : TurretSkill
    {
        [SerializeField]
        private SingleValueConfig healingData;


        [SerializeField]
        private ObjectPoolItem fxHealingItem;
        [SerializeField]
        private Vector3 fxHealingPos;

        [SerializeField]
        private SkillAffectSender affecter;

        [SerializeField]
        private SStatEffect healingEffect = new SStatEffect();

        public override void GetSkillLevel(int skillLevel)
        {
            base.GetSkillLevel(skillLevel);
            // Only the value is set from the level config. Unlike damage, this effect is not
            // passed through the stat component.
            healingEffect.value = healingData.GetIndexValue(skillLevel);
        }

        public override void OnStartSkill()
        {
            base.OnStartSkill();
            // The party flag is inverted here, the opposite of the damage skills, which pass
            // IsAlly directly.
            affecter.SetLayerOnParty(!character.IsAlly);
            affecter.SetAffacterStuff(this);
            affecter.transform.position = new Vector3(0, character.Transform.position.y);
        }

        public override void AffectOnTarget(ISkillAffectReceiver affectReceiver)
        {
            affectReceiver.GetBuffs(healingEffect);
        }

        public override void OnTriggerSkill()
        {
            StartCooldown();
            affecter.SetActive(true);

            var fxProjectile = GetFxhealing();
            if (fxProjectile != null)
            {
                fxProjectile.Enable(true, fxHealingPos);
            }
        }

        private ParticleExplosionProjectile GetFxhealing()
        {
            var gameObject = ObjectPooler.Instance.GetPooledObject(fxHealingItem);
            return gameObject.GetComponent<ParticleExplosionProjectile>();
        }
    }
}

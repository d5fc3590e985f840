/*
 * Sven's melee attack with a chance-based armor debuff. Each cast and each repeated attack rolls
 * the chance while the debuff is off cooldown. A hit that deals damage after a winning roll
 * applies the debuff, steals life and locks out further rolls for the debuff cooldown.
 */
using UnityEngine;

namespace Gameplay
{
    public class SvenNormalAttack : NormalMeleeAttack
    {
		[SerializeField] private float cooldownDebuffsEffect;
		[SerializeField] private bool hasEffectOnAttack;
		[SerializeField] private float activeChance;
		[SerializeField] private bool isEffectCooldownAvailable = true;
		[SerializeField] private SStatEffect armorDebuffs;

		public void InitDebuffsData(float cooldown, SStatEffect armorDebuffsData, float activeChance)
		{
			cooldownDebuffsEffect = cooldown;
			armorDebuffs = armorDebuffsData;
			this.activeChance = activeChance;
		}

		public override void OnTriggerSkill()
		{
			// When the attack is not ready, the queued skill is cleared and the controller is told
			// the cast is done, instead of entering the casting state.
			if (!isReady)
			{
				skillManager.TheNextCastingSkill = null;
				controller.OnDoneCastSomeSkill(0);
				return;
			}

			if (controller.isAutoMode)
			{
				FlipRotationOnCast();
			}

			controller.ToCastingState(this);
			SetAnimation();
			StartCooldown();

			PlayAttackSound();

			// Debuff Effect
			if (isEffectCooldownAvailable)
			{
				// While the debuff is on cooldown no roll happens, and hasEffectOnAttack keeps its
				// last value.
				hasEffectOnAttack = CommonStaticFields.IsGetRandom01Result(activeChance);
			}
		}

		protected override void KeepAttack()
		{
			base.KeepAttack();

			// Debuff Effect
			if (isEffectCooldownAvailable)
			{
				hasEffectOnAttack = CommonStaticFields.IsGetRandom01Result(activeChance);
			}
		}

		public override void AffectOnTarget(ISkillAffectReceiver affectReceiver)
		{
			base.AffectOnTarget(affectReceiver);

			if (hasEffectOnAttack)
			{
				affectReceiver.GetDebuffs(armorDebuffs);
			}
		}

		public override void OnFinishCausingDamage()
		{
			DeactivateTheFirstAffecter();

			if (totalCausedDamage > 0)
			{
				statManager.StealLifeOnCausedDamage(totalCausedDamage);
				MakeHitTargetSound();
				totalCausedDamage = 0;

				// The lockout starts only after a damaging hit that carried the debuff. The flag
				// is cleared, so no debuff applies until CooldownDebuffsEffect re-enables rolling
				// after cooldownDebuffsEffect seconds, for example 8 s.
				if (hasEffectOnAttack)
				{
					hasEffectOnAttack = false;
					isEffectCooldownAvailable = false;
					Invoke("CooldownDebuffsEffect", cooldownDebuffsEffect);
				}
			}
		}

		private void CooldownDebuffsEffect()
		{
			isEffectCooldownAvailable = true;
		}
	}
}

/*
 * Places a FireTornado that does not move at horizontalRange in front of the caster. Each hit
 * deals the full level damage, applies a damage debuff and silences the target, and life steal
 * follows each finished damage pass. Level stats set the area's range, the debuff value and the
 * duration.
 */
#pragma warning disable 0414, 0108, 0649
using DG.Tweening;
using UnityEngine;

namespace Gameplay
{
    public class DoomsIncantation : HeroSkillDamage
    {
		[SerializeField]
		private SingleValueConfig durationData;
		[SerializeField]
		private SingleValueConfig rangeData;
        [SerializeField]
        private SingleValueConfig damageDebuffData;

        [SerializeField]
        private SBadEffect silentEffect;
        [SerializeField]
        private SStatEffect damageDebuff;
        [SerializeField]
        private FireTornado incantation;
        [SerializeField]
        private float timeLife;
        [SerializeField]
        private float damageCountPerSec;

		protected override void Start()
		{
			base.Start();
			// A speed of 0 keeps the area where it was placed.
			incantation.Init(this, controller.isAlly, null, 0, timeLife, damageCountPerSec);
		}

		public override void GetSkillStatsOnLevel(int level)
		{
			base.GetSkillStatsOnLevel(level);

			// timeLife reaches the area only through Init in Start, so a later change here does
			// not alter an area that is already set up.
			timeLife = durationData.GetIndexValue(level);
			damageDebuff.value = damageDebuffData.GetIndexValue(level);

			// The range goes straight to the area's collider on every level change.
			incantation.SetRange(rangeData.GetIndexValue(level));
		}

		protected override void InitStructDamages()
		{
			skillDamages.characterSource = components.HeroStatsManager;
			skillDamages.skillSource = this;
			// This differs from DoomFireTornado: the damage is not divided, so every hit deals the
			// full level value.
			skillDamages.value = damageData.GetIndexValue(skillLevel);

			cooldown = statManager.GetCooldownRedutionStat(cooldown);
		}

		/// <summary>
		/// Left empty, so skillDamages keeps its initial values when stats change.
		/// </summary>
		protected override void HandleOnStatsChanged(ECharacterStat statType)
		{
		}

		public override void AffectOnTarget(ISkillAffectReceiver affectReceiver)
		{
			affectReceiver.GetDamaged(skillDamages);

			affectReceiver.GetDebuffs(damageDebuff);
            affectReceiver.GetBadEffect(silentEffect);
		}

		public override void ActivateTheFirstAffecter()
		{
			// The area is placed horizontalRange units ahead in the facing direction given by the
			// sign of localScale.x.
			incantation.GetInvoked(
				trans.position + Vector3.right * Mathf.Sign(trans.localScale.x) * horizontalRange,
				(int)Mathf.Sign(trans.localScale.x));

			PlayMainSfxSound();
		}

		public override void OnFinishCausingDamage()
		{
			if (totalCausedDamage > 0)
			{
				statManager.StealLifeOnCausedDamage(totalCausedDamage);
				totalCausedDamage = 0;
			}
		}

		protected override void HandleOnCharacterDie()
		{
			base.HandleOnCharacterDie();
			incantation.transform.SetParent(transform);
		}
	}
}

/*
 * Sends a FireTornado forward from two units in front of the caster. It hits damageCountPerSec
 * times per second for timeLife seconds, and each hit deals a share of the level damage and
 * applies a slow. Life steal is applied whenever the tornado reports a finished damage pass.
 */
#pragma warning disable 0414, 0108, 0649
using DG.Tweening;
using UnityEngine;

namespace Gameplay
{
    public class DoomFireTornado : HeroSkillDamage
    {
        [SerializeField]
        private PairValueConfig slowEffectData;
        [SerializeField]
        private SStatEffect slowEffect = new SStatEffect();

		[SerializeField]
		private FireTornado tornado;

		[SerializeField]
		private int damageCountPerSec = 3;
		[SerializeField]
        private float speed = 5;
		[SerializeField]
        private float timeLife = 5;

		protected override void Start()
		{
			base.Start();
			// A null parent detaches the tornado from the hero; it is parented back on death.
			tornado.Init(this, controller.isAlly, null, speed, timeLife, damageCountPerSec);
		}

		public override void GetSkillStatsOnLevel(int level)
		{
			base.GetSkillStatsOnLevel(level);
			slowEffect.value = slowEffectData.GetValueAndDurationStats(level).value;
			slowEffect.duration = slowEffectData.GetValueAndDurationStats(level).duration;
		}

		protected override void InitStructDamages()
		{
			skillDamages.characterSource = components.HeroStatsManager;
			skillDamages.skillSource = this;
			//damage will be divided to multiple parts and apply on enemies
			skillDamages.value = (int)(damageData.GetIndexValue(skillLevel) / damageCountPerSec);

			// The cooldown reduction stat is applied to the cooldown here.
			cooldown = statManager.GetCooldownRedutionStat(cooldown);
		}

		/// <summary>
		/// Left empty, so stat changes after initialisation do not recompute skillDamages.
		/// </summary>
		protected override void HandleOnStatsChanged(ECharacterStat statType)
		{
		}

		public override void AffectOnTarget(ISkillAffectReceiver affectReceiver)
		{
			base.AffectOnTarget(affectReceiver);
			affectReceiver.GetDebuffs(slowEffect);
		}

		public override void ActivateTheFirstAffecter()
		{
			// The sign of localScale.x is +1 or -1 for the facing, so the tornado appears 2 units
			// ahead and travels the way the hero faces.
			tornado.GetInvoked(trans.position + Vector3.right * Mathf.Sign(trans.localScale.x) * 2, (int)Mathf.Sign(trans.localScale.x));
			PlayMainSfxSound();
		}

		public override void OnFinishCausingDamage()
		{
			// Life is stolen from the damage summed since the last pass, and the sum is then
			// zeroed so it is not counted twice.
			if (totalCausedDamage > 0)
			{
				statManager.StealLifeOnCausedDamage(totalCausedDamage);
				totalCausedDamage = 0;

			}
		}

		protected override void HandleOnCharacterDie()
		{
			base.HandleOnCharacterDie();
			tornado.transform.SetParent(transform);
		}
	}
}

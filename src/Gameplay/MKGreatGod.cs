/*
 * Timed power-up for the hero's melee attack. Activating it puts MKNormalAttack into power mode
 * for a level-based duration, plays the activation and buff effects, and plays the main sound. A
 * delayed Invoke later turns power mode off and stops the buff particles. The damage and life
 * steal bonuses reach the normal attack only in Start, so GetSkillStatsOnLevel must run before
 * Start for them to apply.
 */
using System.Collections;
using UnityEngine;

namespace Gameplay
{
	public class MKGreatGod : HeroSkillDamage
	{
		[SerializeField] private SingleValueConfig durationData;
		[SerializeField] private SingleValueConfig lifeStealData;

		[SerializeField] private MKNormalAttack normalAttack;
		[SerializeField] private Transform fxBuff;
		[SerializeField] private ParticleSystem fxActive;

		private float duration;
		private float damageBonus;
		private float lifeStealBonus;

		protected override void Start()
		{
			base.Start();
			normalAttack.GetPowerFromPassive(damageBonus, lifeStealBonus);
		}

		public override void GetSkillStatsOnLevel(int level)
		{
			base.GetSkillStatsOnLevel(level);
			duration = durationData.GetIndexValue(level);
			damageBonus = damageData.GetIndexValue(level);
			lifeStealBonus = lifeStealData.GetIndexValue(level);
		}

		protected override void InitStructDamages()
		{
			cooldown = statManager.GetCooldownRedutionStat(cooldown);
		}

		/// <summary>
		/// Left empty, so stat changes do not rebuild this skill's damage data.
		/// </summary>
		protected override void HandleOnStatsChanged(ECharacterStat statType)
		{

		}

		//==================================Skill Override=========================//
		public override void ActivateTheFirstAffecter()
		{
			normalAttack.IsPowerAttack = true;
			// Invoked by name, so DeactivateTheFirstAffecter must keep that exact name.
			Invoke("DeactivateTheFirstAffecter", duration);
			StartCoroutine(DoShowFxBuff());

			PlayMainSfxSound();
		}

		public override void DeactivateTheFirstAffecter()
		{
			normalAttack.IsPowerAttack = false;
			fxBuff.GetComponent<ParticleSystem>().Stop();
		}

		private IEnumerator DoShowFxBuff()
		{
			float counter = duration;

			fxBuff.GetComponent<ParticleSystem>().Play();
			fxActive.transform.localScale = trans.localScale;
			fxActive.Play();
			// For the buff's duration, the buff effect's scale copies the owner's scale each frame
			// so it flips with the hero.
			while (counter > 0)
			{
				yield return null;
				fxBuff.localScale = trans.localScale;
				counter -= Time.deltaTime;
			}
		}
	}
}

/*
 * Adds a stun to every receiver the base damage skill hits. When the first affecter fires, it
 * places a particle blow and a Spine effect a fixed distance ahead of the hero in its facing
 * direction. The damage struct is rebuilt whenever damage or crit stats change, and critRate is
 * forced back to 1 after every rebuild. Both effects are detached from the hero at Start so they
 * keep their world position, and are put back under the skill's transform when the character dies.
 */
using UnityEngine;

namespace Gameplay
{
	public class MKSkill1 : HeroSkillDamage
	{
		[SerializeField]
		private SingleValueConfig stunData;

		[SerializeField]
		private ParticleSystem fxBlow;

		[SerializeField]
		private SpineEffectAnimationEventTrigger fxSpine;

		/// <summary>
		/// Horizontal distance of the effects from the hero, multiplied by Direction: with
		/// Direction -1 and 6, the center lands 6 units to the left.
		/// </summary>
		[SerializeField]
		private float offsetFx = 6f;

		[SerializeField]
		private SBadEffect stunEffect = default(SBadEffect);

		#region Init

		protected override void Start()
		{
			base.Start();
			fxSpine.Init(null, false);
			// Detach the blow so it stays where it was placed instead of following the hero.
			fxBlow.transform.SetParent(null);
		}

		#endregion

		public override void GetSkillStatsOnLevel(int level)
		{
			base.GetSkillStatsOnLevel(level);
			// The stun length comes from the level config each time the level is applied.
			stunEffect.duration = stunData.GetIndexValue(level);
		}

		protected override void HandleOnStatsChanged(ECharacterStat statType)
		{
			switch (statType)
			{
				case ECharacterStat.PhysicDamages:
					// Only rebuild when the changed stat matches this skill's damage type, so a
					// physic stat change leaves a magic skill untouched.
					if (skillDamages.type == DamagesType.Physic)
					{
						// Reset to the level's base value first so the stat scaling is applied
						// once and does not compound on an already scaled value.
						skillDamages.value = damageData.GetIndexValue(skillLevel);
						skillDamages = statManager.GetSkillDamageStruct(skillDamages);
						// Set after the call so the returned struct's crit rate is overridden.
						skillDamages.critRate = 1f;
					}
					break;
				case ECharacterStat.MagicDamages:
					if (skillDamages.type == DamagesType.Magic)
					{
						skillDamages.value = damageData.GetIndexValue(skillLevel);
						skillDamages = statManager.GetSkillDamageStruct(skillDamages);
						skillDamages.critRate = 1f;
					}
					break;
				case ECharacterStat.CritRate:
				case ECharacterStat.CritDamage:
					skillDamages = statManager.GetCritDamageStruct(skillDamages);
					skillDamages.critRate = 1f;
					break;
			}
		}

		public override void AffectOnTarget(ISkillAffectReceiver affectReceiver)
		{
			base.AffectOnTarget(affectReceiver);
			// The stun is applied after the base damage.
			affectReceiver.GetBadEffect(stunEffect);
		}

		public override void ActivateTheFirstAffecter()
		{
			base.ActivateTheFirstAffecter();
			// Only x is shifted; y and z stay at the hero's position.
			var center = new Vector3(trans.position.x + offsetFx * controller.Direction, trans.position.y, trans.position.z);
			fxBlow.transform.position = center;
			fxBlow.Play();

			fxSpine.position = center;
			fxSpine.SetAnimation(true, "animation", false);
		}

		#region Animation
		protected override void SetAnimation()
		{
			var entryAtk = controller.SetAnimation(CommonStaticFields.GetSkillAnim(skillNumber), AnimationType.None, false);
			// The inherited EntryAtk_Event handler receives this animation's events.
			entryAtk.Event += EntryAtk_Event;
			PlayMainSfxSound();
		}
		#endregion

		protected override void HandleOnCharacterDie()
		{
			base.HandleOnCharacterDie();
			// Reparent the detached effects under this skill so they stay with the hero object.
			fxSpine.SetParent(transform);
			fxBlow.transform.SetParent(transform);
		}
	}
}

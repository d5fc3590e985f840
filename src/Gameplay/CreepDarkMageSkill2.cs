/*
 * Casts a damage zone at the nearest opposing target. SetAnimation places and loops the effect
 * there and starts a coroutine that activates the first affect sender once per second, with each
 * hit damaging and slowing. When the tick count runs out, the coroutine finishes the cast;
 * breaking, finishing or dying stop the coroutine and hide the effect. Damage is fixed at setup to
 * damageFactor times physical damage with no crits, because stat changes are ignored.
 */
using UnityEngine;
using System.Collections;
using Spine.Unity;


namespace Gameplay
{
	public class CreepDarkMageSkill2 : CreepSkillDamage
	{
		[SerializeField]
		private SpineEffectAnimationEventTrigger fxSkill;

		private IEnumerator causingDamageCoroutine;

		[SerializeField]
		private float damageFactor = 0.5f;
		[SerializeField]
		private float duration = 5;
		[SerializeField]
		private SStatEffect slowEffect;

		protected override void Start()
		{
			base.Start();

			fxSkill.Init(null, false);
		}

        protected override void InitStructDamages()
        {
            skillDamages.characterSource = components.CreepStatsManager;
            skillDamages.skillSource = this;

            delayCasting = statManager.GetCooldownRedutionStat(delayCasting);

            // With 40 physical damage and damageFactor 0.5, each tick deals 20.
            skillDamages.value = statManager.CurrentPhysicDamage * damageFactor;
            skillDamages.critRate = 0;
        }

        protected override void HandleOnStatsChanged(ECharacterStat statType)
        {

        }

        public override void AffectOnTarget(ISkillAffectReceiver affectReceiver)
		{
			affectReceiver.GetDamaged(skillDamages);
			affectReceiver.GetDebuffs(slowEffect);
		}

        protected override void SetAnimation()
        {
            controller.SetAnimation(CommonStaticFields.GetSkillAnim(skillNumber), AnimationType.None, true);

            fxSkill.position = FindTargetToFallTheSkill();

            fxSkill.SetAnimation(true, "animation", true);

			StartCausingDamage();
        }

		public override void OnBreakCastingSkill()
		{
			base.OnBreakCastingSkill();

			StopCausingDamage();
		}

		public override void OnFinishCastingSkill()
        {
            base.OnFinishCastingSkill();

            StopCausingDamage();
        }

		protected override void HandleOnCharacterDie()
		{
			base.HandleOnCharacterDie();

			StopCausingDamage();
		}

		#region private functions

		private void StartCausingDamage()
		{
			causingDamageCoroutine = DoCausingDamage();

			StartCoroutine(causingDamageCoroutine);
		}

		private IEnumerator DoCausingDamage()
		{
            // Duration is truncated to whole ticks: 5 gives five hits a second apart, and 2.7
            // gives two.
            int damageCount = (int)duration;

            while(damageCount > 0)
            {
                affectSenders[0].SetActive(true);

                damageCount--;

                yield return CommonStaticFields.WaitForSeconds(1.0f);
            }

			// Finishing here also runs StopCausingDamage, which hides the effect and clears the
			// coroutine handle.
			OnFinishCastingSkill();
        }

		private void StopCausingDamage()
		{
			if(causingDamageCoroutine != null)
			{
				StopCoroutine(causingDamageCoroutine);

				fxSkill.SetActive(false);

                causingDamageCoroutine = null;
			}
		}

		#endregion

		#region find target to fall the skill
		/// <summary>
		/// Allies aim at the nearest targetable enemy, and other creeps at the nearest targetable
		/// ally. With no target, the skill falls horizontalRange ahead in the facing direction.
		/// </summary>
		private Vector3 FindTargetToFallTheSkill()
		{
			Transform target = null;
			Vector3 targetPos = trans.position;

			if(controller.isAlly)
			{
				target = enemyManager.GetTheNearstTargetableArmy(trans.position.x);

				if(target != null)
				{
					targetPos = target.position;
				}
			}
			else
			{
				target = allyManager.GetTheNearstTargetableArmy(trans.position.x);

				if(target != null)
				{
					targetPos = target.position;
				}
			}

            if (target == null)
            {
                // For example, x 3, scale.x -1 and horizontalRange 4 give a point at x -1 at the
                // creep's height.
                targetPos = new Vector3(trans.position.x + Mathf.Sign(trans.localScale.x) * horizontalRange, trans.position.y);
            }

            return targetPos;
		}
		#endregion
	}
}

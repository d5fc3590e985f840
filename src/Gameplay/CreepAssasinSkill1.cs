/*
 * Runs the assassin's dash skill. On trigger it enters casting, shows a trail, drives the
 * controller forward at surfSpeed and opens the hit affecter, and a timer ends the dash after
 * surfDuration seconds. Breaking the cast, dying or finishing each cancel or complete that timer
 * and hide the trail 0.3 seconds later. Finishing also releases accumulated life steal and looks
 * for a new target.
 */
using UnityEngine;

using Spine;

namespace Gameplay
{
	public class CreepAssasinSkill1 : CreepSkillDamage
	{
		[SerializeField]
		private TrailRenderer trail;
		[SerializeField]
        private float surfDuration = .5f;
		[SerializeField]
		private float surfSpeed = 30f;

        private void Awake()
        {
            trail.sortingLayerName = "Gameplay";
            trail.sortingOrder = 422;
        }

        private void OnEnable()
        {
			isReady = true;
        }

		/// <summary>
		/// Damage is rebuilt only when physical damage changes, but critRate is forced to 1 after
		/// every stat change, so a rebuild never leaves a lower value.
		/// </summary>
		protected override void HandleOnStatsChanged(ECharacterStat statType)
		{
            if (statType == ECharacterStat.PhysicDamages)
            {
                skillDamages.value = 0;
                skillDamages = statManager.GetSkillDamageStruct(skillDamages);
            }

			skillDamages.critRate = 1f;
		}

        public override void OnTriggerSkill()
        {
            if (!IsAvailable()) { return; }

			isReady = false;

            FlipRotationOnCast();

            controller.ToCastingState(this);

            SetAnimation();
        }

		protected override void SetAnimation()
		{
            trail.gameObject.SetActive(true);
			controller.SetAnimation(CommonStaticFields.GetSkillAnim(skillNumber), AnimationType.None, true);


			// The sign of the facing scale picks the direction: with scale.x of -2 and surfSpeed
			// 30, the controller moves at -30.
			controller.DirectionAbsSpeed = surfSpeed * Mathf.Sign(this.trans.localScale.x);


            ActivateTheFirstAffecter();
			Invoke("OnFinishCastingSkill", surfDuration);
		}

        public override void OnBreakCastingSkill()
        {
            Invoke("DisableTrail", 0.3f);
			CancelInvoke("OnFinishCastingSkill");

            base.OnBreakCastingSkill();
        }

        public override void OnFinishCastingSkill()
        {
            OnFinishCausingDamage();

            Invoke("DisableTrail", 0.3f);

            base.OnFinishCastingSkill();

			controller.FindTargetToAttack();
        }

        protected override void HandleOnCharacterDie()
        {
            DeactivateTheFirstAffecter();

			Invoke("DisableTrail", 0.3f);

			CancelInvoke("OnFinishCastingSkill");

			base.HandleOnCharacterDie();
        }

        private void DisableTrail()
        {
            trail.gameObject.SetActive(false);
        }
	}
}

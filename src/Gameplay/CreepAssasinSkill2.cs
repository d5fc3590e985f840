/*
 * Performs a multi-hit combo. The trigger arms currentHitCount and starts the animation and
 * cooldown. Spine event "1" starts a repeating affecter activation every delayHit seconds, and
 * event "2" ends the cast. Each activation counts one hit down, and the repetition stops itself
 * when the count reaches zero.
 */
using UnityEngine;
using Spine;

using Event = Spine.Event;

namespace Gameplay
{
	public class CreepAssasinSkill2 : CreepSkillDamage
	{
		[SerializeField]
		private int hitCount = 3;
		[SerializeField]
		private float delayHit = 0.3f;
        private int currentHitCount;
 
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

			// The counter is reset on every trigger, so each cast gets a fresh set of hits.
			currentHitCount = hitCount;

            FlipRotationOnCast();

            controller.ToCastingState(this);

            SetAnimation();

            StartCooldown();
        }
         
		protected override void EntryAtk_Event(TrackEntry trackEntry, Event e)
        {
            switch (e.data.name)
            {
                case "1":
                    StartCombo();

                    break;
                case "2":
                    OnFinishCastingSkill();

                    break;
                default:

                    break;
            }
        }

        public override void OnBreakCastingSkill()
        {
            // Cancelling the repeating activation stops any remaining hits when the cast is
            // interrupted.
            CancelInvoke("OnFinishCastingSkill");
            CancelInvoke("ActivateTheFirstAffecter");
            base.OnBreakCastingSkill();
        }
		 
		protected override void HandleOnCharacterDie()
		{
			CancelInvoke("StartCombo");
			CancelInvoke("ActivateTheFirstAffecter");

			base.HandleOnCharacterDie();
		}

		private void StartCombo()
        {
            // The first hit fires immediately: with hitCount 3 and delayHit 0.3, hits land at 0,
            // 0.3 and 0.6 seconds.
            InvokeRepeating("ActivateTheFirstAffecter", 0f, delayHit);
        }

        public override void ActivateTheFirstAffecter()
        {
			base.ActivateTheFirstAffecter();

            currentHitCount--;

            if (currentHitCount == 0)
            {
                CancelInvoke("ActivateTheFirstAffecter");
            }
        }
    }
}

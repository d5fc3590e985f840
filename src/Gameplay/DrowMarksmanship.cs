/*
 * An active skill in which the hero jumps backward and then fires a quick volley of
 * numberOfPassiveArrow pooled arrows, each dealing an equal share of the stat-adjusted level
 * damage. Animation events set the order: event "1" stops the jump, "2" starts the volley and "3"
 * finishes the cast. Life steal and a hit sound follow each damage pass. Breaking the cast or
 * dying stops the volley, and dying also parents the arrows back to the hero.
 */
using Spine;
using System.Collections;
using UnityEngine;

namespace Gameplay
{
    public class DrowMarksmanship : HeroSkillDamage
    {
		[SerializeField]
		private HorizontalMoveVelocity[] arrowPools;
		[SerializeField]
        private Transform firePosition;
		private IEnumerator multiFireCoroutine;

		[Header("Sound Effect")]
		[SerializeField]
		private AudioSource[] audio_Whoosh_Shot;
		private int audio_Whoosh_Index;
		public int Audio_Whoosh_Index
		{
			get
			{
				// The index moves forward before it is returned, so with 3 sources the calls give
				// 1, 2, 0, 1 and so on. The array must not be empty, because modulo by zero
				// throws.
				audio_Whoosh_Index = (audio_Whoosh_Index + 1) % audio_Whoosh_Shot.Length;
				return audio_Whoosh_Index;
			}
		}
		[SerializeField]
		private AudioSource[] audio_OnHit;
		private int audio_OnHit_Index;
		public int Audio_OnHit_Index
		{
			get
			{
				// This rotates the same way as the whoosh index, with the same need for a
				// non-empty array.
				audio_OnHit_Index = (audio_OnHit_Index + 1) % audio_OnHit.Length;
				return audio_OnHit_Index;
			}
		}

		[Space(20)]
        [SerializeField]
        private float arrowSpeed = 20f;
        [SerializeField]
        private float arrowTimeLife = 3f;
        [SerializeField]
        private int numberOfPassiveArrow = 4;
        [SerializeField]
        private float delayEachPassiveArrow = 0.1f;
        [SerializeField]
        private float jumpBackSpeed = 2;

		private void Awake()
		{
			// The arrows are detached in Awake so their flight does not follow the hero.
			InitArrows();
		}

		private void InitArrows()
		{
			for (int i = 0; i < arrowPools.Length; i++)
			{
				arrowPools[i].SetParent(null);
			}
		}

		protected override void HandleOnStatsChanged(ECharacterStat statType)
		{
			switch (statType)
			{
				case ECharacterStat.PhysicDamages:
				case ECharacterStat.CritRate:
				case ECharacterStat.CritDamage:
                    // The damage is rebuilt from the level base, passed through the stat manager
                    // and split across the arrows. Example: if the manager returns 480 and there
                    // are 4 arrows, each arrow deals 120.
                    skillDamages.value = damageData.GetIndexValue(skillLevel);
                    skillDamages = statManager.GetSkillDamageStruct(skillDamages);
                    skillDamages.value /= numberOfPassiveArrow;
                    break;
			}
		}

		private void KeepAttack()
        {
            controller.FlipAndMoveWithInput();
            controller.ToCastingState(this);

            StartCooldown();
            SetAnimation();
        }

        public override void OnTriggerSkill()
        {
			// This checks isReady rather than IsAvailable.
			if (!isReady)
			{
				return;
			}

			if (controller.isAutoMode)
            {
                FlipRotationOnCast();
            }

            controller.ToCastingState(this);
            StartCooldown();

            // The speed is set against the facing: facing right (+1) with jumpBackSpeed 2 gives
            // -2, which moves the hero backward.
            controller.DirectionSpeed = -Mathf.Sign(trans.localScale.x) * jumpBackSpeed;

            SetAnimation();
        }

        public override void AffectOnTarget(ISkillAffectReceiver affectReceiver)
        {
            affectReceiver.GetDamaged(skillDamages);
            affectReceiver.ShowMeleeHitFx();
        }

        public override void OnFinishCausingDamage()
        {
            if (totalCausedDamage > 0)
            {
                statManager.StealLifeOnCausedDamage(totalCausedDamage);
                totalCausedDamage = 0;

                SoundManager.PlaySound(audio_OnHit[Audio_OnHit_Index]);
            }
        }

        public override void OnBreakCastingSkill()
        {
            base.OnBreakCastingSkill();

            // Breaking the cast also ends a volley that is still firing.
            StopMultiFireCoroutine();
        }

        public void StopJumping()
        {
            controller.StopMoving();
        }

        public void StartMultiFire()
        {
            multiFireCoroutine = DoFirePassiveArrows();
            StartCoroutine(multiFireCoroutine);
        }

        private void StopMultiFireCoroutine()
        {
            if (multiFireCoroutine != null)
            {
                StopCoroutine(multiFireCoroutine);
            }
        }
        private IEnumerator DoFirePassiveArrows()
        {
            float signX = Mathf.Sign(trans.localScale.x);

            controller.StopMoving();

            // Arrows are taken by index i, so arrowPools needs at least numberOfPassiveArrow
            // entries.
            for (int i = 0; i < numberOfPassiveArrow; i++)
            {
				// Each arrow gets a random vertical offset of up to 0.4 units either way so the
				// volley spreads.
				arrowPools[i].SetMoveFromPosition(firePosition.position + Vector3.up * Random.Range(-0.4f, 0.4f), signX, arrowSpeed, arrowTimeLife);
                SoundManager.PlaySound(audio_Whoosh_Shot[Audio_Whoosh_Index]);
                // With the defaults, 4 arrows leave at 0, 0.1, 0.2 and 0.3 seconds.
                yield return CommonStaticFields.WaitForSeconds(delayEachPassiveArrow);
            }
        }

		protected override void HandleOnCharacterDie()
		{
			base.HandleOnCharacterDie();
			
            foreach(HorizontalMoveVelocity arrow in arrowPools)
            {
                arrow.SetParent(transform);
            }
			StopMultiFireCoroutine();
		}

		protected override void SetAnimation()
		{
			// A new track entry comes from each cast, so the event handler is attached to that
			// entry alone.
			TrackEntry entry = controller.SetAnimation(CommonStaticFields.GetSkillAnim(skillNumber), AnimationType.None);
			entry.Event += EntryAtk_Event;
		}

		protected override void EntryAtk_Event(TrackEntry trackEntry, Spine.Event e)
		{
			switch (e.data.name)
			{
				case "1":
					StopJumping();
					break;
				case "2":
					StartMultiFire();
					break;
				case "3":
					OnFinishCastingSkill();
					break;
			}
		}
	}
}

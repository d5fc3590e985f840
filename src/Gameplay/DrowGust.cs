/*
 * Fires an ice arrow from shotPoint in the facing direction, and targets hit are silenced, damaged
 * and pushed away from the caster. Casting dims the screen, starts the cooldown and plays the
 * skill animation. The silence duration comes from level data, and the arrow stays detached from
 * the hero while it is alive.
 */
#pragma warning disable 0414, 0108, 0649
using UnityEngine;

namespace Gameplay
{
    public class DrowGust : HeroSkillDamage
    {

        [Space(20)]
        [Header("Skill Database")]
        [SerializeField]
        private SingleValueConfig silentEffectData;

		[Space(20)]
        [SerializeField]
        private float arrowSpeed;
        [SerializeField]
		private float arrowTimeLife = 3f;
		[SerializeField]
        private HorizontalMoveVelocity iceArrow;
        [SerializeField]
        private Transform shotPoint;
        [Header("Sound Effect")]
        [SerializeField]
        private AudioSource audio_Whoosh_Shot;

        [SerializeField]
        private SBadEffect silentEffect = new SBadEffect();
        [SerializeField]
        private SPushEffect pushEffect = new SPushEffect();
        [SerializeField]
        private SDarkScreenEffect darkEffect = new SDarkScreenEffect();

		protected override void Start()
		{
			base.Start();
			// The arrow is detached so its flight does not follow the hero's movement; it is
			// parented back on death.
			iceArrow.SetParent(null);
		}

		public override void GetSkillStatsOnLevel(int level)
		{
			base.GetSkillStatsOnLevel(level);
			silentEffect.duration = silentEffectData.GetIndexValue(level);
		}

		public override void OnTriggerSkill()
		{
			// An unavailable skill returns here without starting a cooldown or changing state.
			if (!IsAvailable())
			{
				return;
			}

			if (controller.isAutoMode)
			{
				// Only in auto mode is the hero flipped before the cast.
				FlipRotationOnCast();
			}

			controller.ToCastingState(this);
			// The dark screen appears when the cast starts, not when the arrow hits.
			GameplayEffector.ShowDarkScreenEffect(darkEffect);

			StartCooldown();
			SetAnimation();
		}

		public override void AffectOnTarget(ISkillAffectReceiver affectReceiver)
		{
			affectReceiver.GetBadEffect(silentEffect);
			affectReceiver.GetDamaged(skillDamages);
			affectReceiver.ShowMeleeHitFx();

			// The push point is the caster's position at the time of the hit, so each target is
			// pushed away from where the hero stands then.
			SPushEffect pEffect = pushEffect;
			pEffect.pushPoint = trans.position;

			affectReceiver.GetPushed(pEffect);
		}

		public override void ActivateTheFirstAffecter()
		{
            // localScale.x is passed as the direction, so the arrow flies the way the hero faces.
            iceArrow.SetMoveFromPosition(shotPoint.position, trans.localScale.x, arrowSpeed, arrowTimeLife);
            ShakeOnHit();
            SoundManager.PlaySound(audio_Whoosh_Shot);
        }

		protected override void HandleOnCharacterDie()
		{
			base.HandleOnCharacterDie();
			iceArrow.SetParent(transform);
		}
    }
}

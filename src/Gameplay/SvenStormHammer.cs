/*
 * Sven's stun projectile. The cast plays the skill animation, and event "1" launches a detached
 * bullet from the fire point in the hero's facing direction. ExploseOnHitBullet swaps that bullet
 * for an explosion effect and an area affecter at its last position. Targets hit while the
 * explosion effect is active take skill damage and a stun. Finishing damage hides the affecter and
 * turns the dealt damage into life steal. On the character's death the detached parts are parented
 * back to the hero.
 */
using UnityEngine;

namespace Gameplay
{
    public class SvenStormHammer : HeroSkillDamage
    {
		[Space(20)]
		[Header("Skill Database")]
		[SerializeField] private SingleValueConfig stunEffectData;
		[Space(20)]
		[SerializeField] private SBadEffect stunEffect;

		[Header("Effect Visual")]
		[SerializeField] private ParticleSystem goarEffect;
		[SerializeField] private Transform firePosition;
		[SerializeField] private SpineEffectAnimationEventTrigger spineFxExplose;
		[SerializeField] private SkillAffectSender exploseAffacter;
		[SerializeField] private float lionSpeed = 5f;
		[SerializeField] protected float timeLife = 0.35f;
		[SerializeField] private HorizontalMoveVelocity bullet;

		[Header("Sound Effect")]
		[SerializeField] AudioSource stomHammerStart;
		[SerializeField] AudioSource stomHammerEnd;

		protected override void InitSkill()
		{
			base.InitSkill();

			bullet.SetParent(null);    // tránh nó đi theo parent
			exploseAffacter.SetParent(null);
			spineFxExplose.Init(null, false);
		}

		public override void GetSkillStatsOnLevel(int level)
		{
			base.GetSkillStatsOnLevel(level);
			// Only the stun duration comes from this table; the other damage stats are set by
			// base.
			stunEffect.duration = stunEffectData.GetIndexValue(level);
		}

		public override void OnTriggerSkill()
		{
			if (!IsAvailable())
				return;

			if (controller.isAutoMode)
			{
				FlipRotationOnCast();
			}

			controller.ToCastingState(this);
			SetAnimation();
			StartCooldown();
		}

		public override void AffectOnTarget(ISkillAffectReceiver affectReceiver)
		{
			// Hits count only while the explosion effect is showing, so contact at any other time
			// does nothing.
			if (spineFxExplose.IsActive)
			{
				affectReceiver.GetDamaged(skillDamages);
				affectReceiver.GetBadEffect(stunEffect);
				affectReceiver.ShowMeleeHitFx();
			}
		}

		public override void OnFinishCausingDamage()
		{
			exploseAffacter.SetActive(false);

			if (totalCausedDamage > 0)
			{
				statManager.StealLifeOnCausedDamage(totalCausedDamage);
				totalCausedDamage = 0;
			}
		}

		#region Visual Effect
		public void ActivateEffectVision()
		{
			goarEffect.Play();
			// Facing uses localScale.x as the direction. For example, -1 sends the bullet left at
			// lionSpeed for timeLife seconds.
			bullet.SetMoveFromPosition(firePosition.position, trans.localScale.x, lionSpeed, timeLife);
			SoundManager.PlaySound(stomHammerStart);
		}

		public void ExploseOnHitBullet()
		{
			bullet.SetActive(false);

			// This is the bullet's last location. The visual and the damage area are both placed
			// here, so they line up.
			Vector3 pos = bullet.position;
			spineFxExplose.position = pos;
			spineFxExplose.SetActive(true);
			spineFxExplose.SetAnimation("animation", false);

			exploseAffacter.transform.position = pos;
			exploseAffacter.SetActive(true);

			ShakeOnHit();
			SoundManager.PlaySound(stomHammerEnd);
		}
		#endregion

		#region Anim Event
		protected override void EntryAtk_Event(Spine.TrackEntry trackEntry, Spine.Event e)
		{
			switch (e.Data.name)
			{
				case "1":
					ActivateEffectVision();
					break;
				case "2":
					OnFinishCastingSkill();
					break;
				default:
					break;
			}
		}
		#endregion

		#region Override
		protected override void HandleOnCharacterDie()
		{
			base.HandleOnCharacterDie();

			// Parenting the detached parts back under the hero makes them follow its transform
			// again.
			bullet.SetParent(transform);
			exploseAffacter.SetParent(transform);
			spineFxExplose.SetParent(transform);
		}
		#endregion
	}
}

/*
 * Tiny's second skill throws a rolling rock. The rock is detached from the hero at start, then on
 * activation it is placed at the throw point and sent rolling in the facing direction for a set
 * lifetime, with screen shake and two sounds. Targets are damaged, shown the hit effect and pushed
 * away from the hero's position. Life steal is applied on the accumulated damage when damage
 * finishes.
 */
using UnityEngine;

using DG.Tweening;

namespace Gameplay
{ 
	/// =========================================================
	/// TINY - SKILL 2
	/// =========================================================
	public class TinySkill2 : HeroSkillDamage
	{
		[SerializeField] private SPushEffect pushEffect = new SPushEffect();
		[Header("Effect Visual")]
		[SerializeField] private HorizontalMoveVelocity theRock = null;
		[SerializeField] private DOTweenAnimation tweenRock = null;
		[SerializeField] private Transform throwRockPosition = null;
		[SerializeField] private float rollSpeed = 15f;
		[SerializeField] private float rollDuration = 2f;

		[Header("Sound Effect")]
		[SerializeField] private AudioSource audio_RollingRock = null;
		[SerializeField] private AudioSource audio_Throw = null;


		#region INIT:
		protected override void Start()
		{
			base.Start();
			// Unparented so the rock moves in world space, not with the hero.
			theRock.SetParent(null);
		}
		#endregion INIT END.


		#region SELECT SKILL - TRIGGER SKILL:
		public override void OnTriggerSkill()
		{
			if (IsAvailable()==false) { return; }
			
			FlipRotationOnCast();
			controller.ToCastingState(this);

			SetAnimation();
			StartCooldown();
		}
		public override void AffectOnTarget(ISkillAffectReceiver affectReceiver)
		{
			affectReceiver.GetDamaged(skillDamages);
			affectReceiver.ShowMeleeHitFx();
			SPushEffect push = pushEffect;
			push.pushPoint = trans.position;
			affectReceiver.GetPushed(push);
		}
		#endregion SELECT SKILL - TRIGGER SKILL END.


		public override void OnFinishCausingDamage()
		{
			statManager.StealLifeOnCausedDamage(totalCausedDamage);
			totalCausedDamage = 0;
		}

		public override void ActivateTheFirstAffecter()
		{
			theRock.SetStartPoint(throwRockPosition.position);
			theRock.SetActive(true);
			// Speed takes the sign of the facing: a scale.x of -1 with rollSpeed 15 gives -15.
			theRock.SetHorizontalDirectionThenRotota(Mathf.Sign(trans.localScale.x) *rollSpeed);
			theRock.SetTimeLife(rollDuration);
			ShakeOnHit();
			SoundManager.PlaySound(audio_RollingRock);
			SoundManager.PlaySound(audio_Throw);
		}
	}
}

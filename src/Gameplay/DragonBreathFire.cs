/*
 * Dragon fire breath. The attack event plays the breath particles with a swing of the breath root,
 * launches a detached reflection flame and drops pooled ground flames behind it at even intervals.
 * When OnFinishDropingFlame is called, the flame hides and a burn coroutine centres the detached
 * damage box between the first and last ground flames. The box is then activated once per second
 * for flameDuration ticks, with each hit damaging and slowing. Damage is fixed at setup to
 * damageFactor times physical damage plus crit data, since stat changes are ignored.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using DG.Tweening;


namespace Gameplay
{
	public class DragonBreathFire : CreepSkillDamage
	{
		[SerializeField]
		private float damageFactor = 2;
		[SerializeField]
		private float flameDuration = 5;

		[SerializeField]
		private SStatEffect slowEffect;

		[Header("Effect Visual")]
		[SerializeField]
		private HorizontalMoveVelocity fxReflectionFlame;
		[SerializeField]
		private Transform breathRoot;
		[SerializeField]
		private ParticleSystem breathFire;
		[SerializeField]
		private float flySpeed = 50f;
		[SerializeField]
		private float timeLife = 2;

		[Header("Ground Flame Effect")]
		[SerializeField]
		private ParticleSystem groundFlamePrefab;
		[SerializeField]
		private int sizeOfPool = 15;
		[SerializeField]
		private List<ParticleSystem> groundFlamePool = new List<ParticleSystem>();
		private float burningRange;

		protected override void Start()
		{
			base.Start();

			fxReflectionFlame.SetParent(null);

			GererateGroundFlamePool();

			// The box width covers the flame's flight plus a margin: the defaults 50 × 2 + 2 give
			// 102 units.
			burningRange = flySpeed * timeLife + 2f;

			
			affectSenders[0].SetParent(null);
			affectSenders[0].GetComponent<BoxCollider2D>().size = new Vector2(burningRange, 5);
		}

		private void GererateGroundFlamePool()
		{
			ParticleSystem particle = null;

			// Instances are added to the serialized list, which DropFlameOnGround indexes from 0
			// up to sizeOfPool - 1.
			for(int i = 0; i < sizeOfPool; i++)
			{
				particle = Instantiate(groundFlamePrefab);
				groundFlamePool.Add(particle);
			}
		}

        protected override void InitStructDamages()
        {
            skillDamages.characterSource = components.CreepStatsManager;
            skillDamages.skillSource = this;

			skillDamages.value = statManager.CurrentPhysicDamage * damageFactor;
            skillDamages = statManager.GetCritDamageStruct(skillDamages);
        }

        protected override void HandleOnStatsChanged(ECharacterStat statType)
        {

        }

        public override void OnTriggerSkill()
		{
			if(!IsAvailable()) { return; }

			FlipRotationOnCast();

			controller.ToCastingState(this);

			SetAnimation();

			StartCooldown();
		}

		public override void AffectOnTarget(ISkillAffectReceiver affectReceiver)
		{
			affectReceiver.GetDamaged(skillDamages);
			affectReceiver.GetDebuffs(slowEffect);
		}

		protected override void SetAnimation()
		{
			var entryAtk = controller.SetAnimation("Atk2", AnimationType.None, false);
            entryAtk.Event += EntryAtk_Event;
		}

        public override void ActivateTheFirstAffecter()
        {
			Breath();

			fxReflectionFlame.SetMoveFromPosition(trans.position, Mathf.Sign(trans.localScale.x), flySpeed, timeLife);

			StartCoroutine(DropFlameOnGround());
        }

        public override void OnFinishCastingSkill()
        {
            base.OnFinishCastingSkill();

            breathFire.Stop();
        }

		public void OnFinishDropingFlame()
		{
			fxReflectionFlame.gameObject.SetActive(false);

			StartCoroutine(DoBurningCoroutine());
		}

		private IEnumerator DropFlameOnGround()
		{
			// The drops are spread over the flame's life: 2 seconds over 15 flames puts them about
			// 0.133 seconds apart.
			var delayDrop = timeLife / sizeOfPool;
            WaitForSeconds wait = new WaitForSeconds(delayDrop);

			int size = 0;
			size = sizeOfPool;

			for (int i = 0; i < size; i++)
			{
				var birdPos = fxReflectionFlame.position;

                groundFlamePool[i].gameObject.SetActive(false);
				// Each flame lands at the reflection flame's current x, half a unit below the
				// dragon plus a random vertical offset.
				groundFlamePool[i].transform.position = new Vector3(birdPos.x, trans.position.y - .5f + CommonStaticFields.GetRandomInRange(.7f), 0);
				groundFlamePool[i].gameObject.SetActive(true);
				groundFlamePool[i].Play();

				yield return wait;
			}
		}

		private IEnumerator DoBurningCoroutine()
		{
			yield return CommonStaticFields.WaitForSeconds(.5f);

			float burningCount = flameDuration;

			var posFirst = groundFlamePool[0].transform.position.x;
			var posLast = groundFlamePool[groundFlamePool.Count - 1].transform.position.x;
			// The box is centred at the midpoint of the first and last flames; for example, flames
			// at 10 and 90 give 50.
			float pos = posFirst + (posLast - posFirst) / 2f;

			affectSenders[0].transform.position = new Vector3(pos, trans.position.y);
			// A fractional duration rounds up: 2.5 gives ticks at 2.5, 1.5 and 0.5, three in all.
			while (burningCount > 0)
			{
				affectSenders[0].SetActive(true);

				burningCount--;

				yield return CommonStaticFields.WaitForSeconds(1.0f);
			}
		}

		private void Breath()
		{
			breathFire.Play();

			// Tweens the breath root's z angle from -100 to -8 degrees over half a second,
			// sweeping the breath.
			DOTween.To(() => -100, (x) => { breathRoot.localEulerAngles = new Vector3(0, 0, x); }, -8f, .5f);
		}

		protected override void HandleOnCharacterDie()
        {
			base.HandleOnCharacterDie();

			breathFire.Stop();
        }

        public override void GameplayEventCallback(EGameplayEvents receivedEvent)
        {
            base.GameplayEventCallback(receivedEvent);

            // Any gameplay event also stops the breath particles.
            breathFire.Stop();
        }
    }
}

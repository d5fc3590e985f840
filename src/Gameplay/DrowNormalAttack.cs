/*
 * The hero's basic ranged attack. Presses while an attack is casting are buffered, up to
 * maxStackBuffer. When an attack animation finishes, a queued skill goes first; otherwise the hero
 * attacks again if presses are buffered and the attack is ready, and if not the cast ends. Each
 * shot launches the next arrow from a round-robin pool. A hit deals stat-derived damage plus the
 * slow set by DrowFrostArrow, and the damage is summed for life steal after each pass.
 */
#pragma warning disable 0414, 0108, 0649
using Spine;
using UnityEngine;

namespace Gameplay
{
    public class DrowNormalAttack : HeroSkill
    {
        [SerializeField]
        private HorizontalMoveVelocity[] listArrows;
        protected int arrowIndex = 0;
        protected int ArrowIndex
        {
            get
            {
                // The index moves forward before it is returned, so with 3 arrows the shots use 1,
                // 2, 0 and so on. listArrows must not be empty.
                arrowIndex = (arrowIndex + 1) % listArrows.Length;
                return arrowIndex;
            }
        }
        [SerializeField]
        private Transform firePosition;
        private int currentStackCount = 0;
        /// <summary>
        /// ReportTakenDamage adds to this total and OnFinishCausingDamage clears it.
        /// </summary>
        private float totalCausedDamage = 0;

		[Header("Sound Effect")]
		[SerializeField]
		private AudioSource[] audio_Whoosh_Shot;
		private int audio_Whoosh_Index;
		public int Audio_Whoosh_Index
		{
			get
			{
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
				audio_OnHit_Index = (audio_OnHit_Index + 1) % audio_OnHit.Length;
				return audio_OnHit_Index;
			}
		}

        [SerializeField]
        private float arrowSpeed = 20f;
        [SerializeField]
        private float arrowTimeLife = 3f;

        [SerializeField]
        private SSkillDamages skillDamages = new SSkillDamages();
        [SerializeField]
        private SStatEffect slowEffect = new SStatEffect();
        /// <summary>
        /// A press can be buffered only up to this count.
        /// </summary>
        private int maxStackBuffer = 2;

        [SerializeField]
        private SShakeScreenEffect shakeOnHit = new SShakeScreenEffect();

		private void Awake()
		{
			InitArrows();
		}

		private void InitArrows()
		{
			for (int i = 0; i < listArrows.Length; i++)
			{
				listArrows[i].SetParent(null);
			}
		}

		public void GetSlowEffectFromPassive(SStatEffect slowEffectData)
        {
            // Until DrowFrostArrow calls this, hits use the serialized slow.
            slowEffect = slowEffectData;
        }

        protected override void InitStructDamages()
        {
            skillDamages.characterSource = components.HeroStatsManager;
            skillDamages.skillSource = this;

            // The first damage value is built by running the stat-change handler once.
            HandleOnStatsChanged(ECharacterStat.PhysicDamages);
        }

        protected override void HandleOnStatsChanged(ECharacterStat statType)
        {
            switch (statType)
            {
                case ECharacterStat.PhysicDamages:
				case ECharacterStat.CritRate:
				case ECharacterStat.CritDamage:
					// The base value is zero, so the damage is whatever GetSkillDamageStruct
					// derives from the hero's stats.
					skillDamages.value = 0;
                    skillDamages = statManager.GetSkillDamageStruct(skillDamages);
                    break;
            }
        }

        private void KeepAttack()
        {
            controller.FlipRotationWithInput();
            controller.ToCastingState(this);
            currentStackCount--;

            StartCooldown();
            SetAnimation();
        }

        public override void OnTriggerController()
        {
            // When the attack is ready, the press goes to the controller as skill 0. Otherwise it
            // is buffered, but only while this skill is the one casting.
            if (isReady)
            {
                controller.OnPointerDownSkill(0);
            }
            else
            {
                if (skillManager.IsCastingThisSkill(this))
                {
                    currentStackCount = Mathf.Clamp(currentStackCount + 1, 0, maxStackBuffer);
                }
            }
        }

        public override void OnPointerDownSkill(int skillID)
        {
            // Any other skill ID selects and casts that skill and clears the buffer. ID 0 adds a
            // buffered press, and the clamp holds the count at 2 when it is already 2.
            if (skillID != 0)
            {
                skillManager.SelectSkillWithID(skillID);
                skillManager.CastSelectedSkill();
                currentStackCount = 0;
            }
            else
            {
                currentStackCount = Mathf.Clamp(currentStackCount + 1, 0, maxStackBuffer);
            }
        }

        /// <summary>
        /// The attack always reports available, so readiness is checked inside OnTriggerSkill
        /// instead.
        /// </summary>
        public override bool IsAvailable()
        {
            return true;
        }

        public override void OnTriggerSkill()
        {
            if (!isReady)
            {
                // When the attack is not ready, the cast is dropped: the next casting skill is
                // cleared and the controller is told skill 0 is done.
                skillManager.TheNextCastingSkill = null;
                controller.OnDoneCastSomeSkill(0);
            }
            else
            {
				if (controller.isAutoMode)
				{
					FlipRotationOnCast();
				}

				controller.ToCastingState(this);
                // Each attack that starts uses up one buffered press.
                currentStackCount--;

                StartCooldown();
                SetAnimation();
            }
        }

        public override void OnFinishCastingSkill()
        {
            // A skill queued during the attack takes priority over buffered attacks.
            if (skillManager.TheNextCastingSkill != null)
            {
                skillManager.CastSelectedSkill();
                return;
            }

            // A buffered press only starts another attack if the cooldown has also ended;
            // otherwise the base class finishes the cast.
            if (currentStackCount > 0 && isReady)
            {
                KeepAttack();
            }
            else
            {
                base.OnFinishCastingSkill();
            }
        }

        public override void OnBreakCastingSkill()
        {
            base.OnBreakCastingSkill();
            // Breaking the cast throws away any buffered presses.
            currentStackCount = 0;
        }

        public override void AffectOnTarget(ISkillAffectReceiver affectReceiver)
        {
            affectReceiver.GetDamaged(skillDamages);
            affectReceiver.GetDebuffs(slowEffect);
            affectReceiver.ShowMeleeHitFx();
        }

        public override void ReportTakenDamage(float value)
        {
            totalCausedDamage += value;
        }

        public override void ActivateTheFirstAffecter()
        {
            // The arrow is launched from firePosition in the facing direction given by the sign of
            // localScale.x.
            listArrows[ArrowIndex].SetMoveFromPosition(firePosition.position, Mathf.Sign(trans.localScale.x), arrowSpeed, arrowTimeLife);
            GameplayEffector.ShakeScreen(shakeOnHit);
            SoundManager.PlaySound(audio_Whoosh_Shot[Audio_Whoosh_Index]);
        }

        public override void OnFinishCausingDamage()
        {
            if (totalCausedDamage > 0)
            {
                statManager.StealLifeOnCausedDamage(totalCausedDamage);
                totalCausedDamage = 0;

                // The hit sound plays only when a pass caused some damage.
                SoundManager.PlaySound(audio_OnHit[Audio_OnHit_Index]);
            }
        }

		protected override void HandleOnCharacterDie()
		{
			base.HandleOnCharacterDie();
			foreach (HorizontalMoveVelocity arrow in listArrows)
			{
				arrow.SetParent(transform);
			}
		}

		protected virtual void SetAnimation()
        {
			TrackEntry entry = controller.SetAnimation("Atk1", AnimationType.Attack);
            entry.Event += EntryAtk_Event;
        }

        protected virtual void EntryAtk_Event(TrackEntry trackEntry, Spine.Event e)
        {
            switch(e.data.name)
            {
                // Event "1" releases the arrow and "2" ends the cast, which may chain into the
                // next attack.
                case "1":
                    ActivateTheFirstAffecter();
                    break;
                case "2":
                    OnFinishCastingSkill();
                    break;
            }
        }
    }
}

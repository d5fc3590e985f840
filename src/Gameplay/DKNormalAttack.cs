/*
 * Basic attack with input buffering. Presses during an attack add to a stack capped at
 * maxStackBuffer, and each finished swing consumes one stack to replay the attack instead of
 * ending the cast. Animation event "1" hits and plays sound, and event "2" finishes the swing. In
 * dragon form, read from the linked ultimate skill, range comes from that skill, the hit is a
 * fired bullet instead of the melee affecter, and a dragon sound plays. Every hit is also
 * forwarded to the ultimate's AffectOnTarget, and caused damage becomes lifesteal after each
 * damage phase.
 */
using UnityEngine;

namespace Gameplay
{
    public class DKNormalAttack : HeroSkill
    {
        #region Fields
        [Space(20)]
        [SerializeField] private DKElderDragonForm dkUlti;
        /// <summary>
        /// Cycled in order by AtkClip; must not be empty.
        /// </summary>
        public string[] strAtkName;
        private int atkIndex;

        [SerializeField] private AudioSource[] sfx_HumanAttack;
        [SerializeField] private AudioSource sfx_DragonAttack;
        private int sfx_Index;

        /// <summary>
        /// Buffered swings still to play, kept between 0 and maxStackBuffer by the paths that raise
        /// it.
        /// </summary>
        public int currentStackCount;
        #endregion

        #region FieldsOfBullet
        [SerializeField] private HorizontalMoveVelocity bullet;
        [SerializeField] private Transform firePosition;
        [Header("Fire Bullet In Dragon Form")]
        [SerializeField] private float dragonAttackRange = 8f;
        [SerializeField] private float bulletSpeed = 10f;
        [SerializeField] private float bulletTimeLife = 1f;
        #endregion

        [SerializeField] private SSkillDamages skillDamages;
        [SerializeField] private SShakeScreenEffect shakeOnHit;
        public int maxStackBuffer = 1;
        private float totalCausedDamage;
        #region Public properties
        /// <summary>
        /// Advances before returning, so with three names the first swing uses index 1, then 2, 0,
        /// 1.
        /// </summary>
        public string AtkClip
        {
            get
            {
                atkIndex = (atkIndex + 1) % strAtkName.Length;
                return strAtkName[atkIndex];
            }
        }

        /// <summary>
        /// Cycles only through the human attack sounds; the dragon sound has its own field.
        /// </summary>
        public int Sfx_Index
        {
            get
            {
                sfx_Index = (sfx_Index + 1) % sfx_HumanAttack.Length;
                return sfx_Index;
            }
        }
        #endregion

        #region MonoBehaviour
        private void Awake()
        {
            // Detaches the bullet from the hero at Awake; HandleOnCharacterDie reattaches it.
            bullet.SetParent(null);
        }
        #endregion

        /// <summary>
        /// In dragon form the range is whatever the ultimate skill reports; otherwise it is this
        /// skill's own horizontalRange.
        /// </summary>
        public override float GetSkillAttackRange()
        {
            if (dkUlti.IsInDragonForm)
                return dkUlti.GetSkillAttackRange();

            return horizontalRange;
        }

        #region HandleOnSkillSetup
        protected override void InitStructDamages()
        {
            skillDamages.characterSource = components.HeroStatsManager;
            skillDamages.skillSource = this;
            // Builds the damage struct once right away so it is ready before any stat change.
            HandleOnStatsChanged(ECharacterStat.PhysicDamages);
        }
        protected override void HandleOnStatsChanged(ECharacterStat statType)
        {
            switch (statType)
            {
                case ECharacterStat.PhysicDamages:
                case ECharacterStat.CritRate:
                case ECharacterStat.CritDamage:
                    // The value is reset to 0 before rebuilding, so the skill adds no base damage
                    // of its own and the rest comes from GetSkillDamageStruct.
                    skillDamages.value = 0;
                    skillDamages = statManager.GetSkillDamageStruct(skillDamages);
                    break;
            }
        }
        #endregion

        /// <summary>
        /// Re-aims from input, restarts the attack animation and consumes one buffered swing.
        /// </summary>
        private void KeepAttack()
        {
            controller.FlipRotationWithInput();

            //Always Reset the animation & trigger  the event
            SetAnimation();

            //Reduce the stackCount in CONTINUOUS attack mode
            currentStackCount--;
        }

        #region HandleCastingSkill
        /// <summary>
        /// Skips the availability and cooldown path and routes the press into the controller with
        /// this skill's id.
        /// </summary>
        public override void OnTriggerController()
        {
            //Always run the same skill, dont cooldown
            controller.OnPointerDownSkill(CommonStaticFields.GetSkillId(skillNumber));
        }
        public override void OnTriggerSkill()
        {
            // A press while this skill is already casting only buffers one more swing, up to
            // maxStackBuffer.
            if (skillManager.IsCastingThisSkill(this))
            {
                currentStackCount++;
                if (currentStackCount > maxStackBuffer)
                    currentStackCount = maxStackBuffer;
                return;
            }

            if (controller.isAutoMode)
                FlipRotationOnCast();

            //Set Skill to casting
            controller.ToCastingState(this);

            //Handle Animation
            SetAnimation();
        }
        /// <summary>
        /// Example with maxStackBuffer 1: two presses mid-swing leave the stack at 1, so one more
        /// swing plays, then the stack is 0 and the cast ends.
        /// </summary>
        public override void OnFinishCastingSkill()
        {
            if (currentStackCount > 0)
            {
                KeepAttack();
                return;
            }

            base.OnFinishCastingSkill();
        }
        public override void OnBreakCastingSkill()
        {
            base.OnBreakCastingSkill();
            // Interrupting the cast discards buffered swings.
            currentStackCount = 0;
        }
        #endregion

        #region HandleCausingDamage
        public override void AffectOnTarget(ISkillAffectReceiver affectReceiver)
        {
            affectReceiver.GetDamaged(skillDamages);
            dkUlti.AffectOnTarget(affectReceiver);
            affectReceiver.ShowMeleeHitFx();
        }
        /// <summary>
        /// Same buffering as a press during casting, clamped with Mathf.Clamp; other ids are
        /// ignored.
        /// </summary>
        public override void OnPointerDownSkill(int skillID)
        {
            //Skill ID 0 alway means basic attack
            if (skillID == 0)
            {
                currentStackCount++;
                currentStackCount = Mathf.Clamp(currentStackCount, 0, maxStackBuffer);
            }
        }
        #endregion
        /// <summary>
        /// Accumulates damage reported by receivers for lifesteal in OnFinishCausingDamage.
        /// </summary>
        public override void ReportTakenDamage(float value)
        {
            totalCausedDamage += value;
        }
        public override void ActivateTheFirstAffecter()
        {
            // Dragon form fires a bullet and skips both the base affecter and the screen shake.
            if (dkUlti.IsInDragonForm)
            {
                ActivateEffectVision();
                return;
            }

            base.ActivateTheFirstAffecter();
            GameplayEffector.ShakeScreen(shakeOnHit);
        }
        public void ActivateEffectVision()
        {
            // The bullet uses only the sign of the scale, so its direction is plus or minus 1
            // whatever the scale size.
            bullet.SetMoveFromPosition(firePosition.position, Mathf.Sign(trans.localScale.x),
                    bulletSpeed, bulletTimeLife);
        }
        public override void OnFinishCausingDamage()
        {
            // Only human form activated the base affecter, so only it needs deactivating.
            if (!dkUlti.IsInDragonForm)
                DeactivateTheFirstAffecter();

            if (totalCausedDamage > 0)
            {
                statManager.StealLifeOnCausedDamage(totalCausedDamage);
                totalCausedDamage = 0;
            }
        }

        #region Animation
        protected virtual void SetAnimation()
        {
            Spine.TrackEntry atkEntry = controller.SetAnimation(AtkClip, AnimationType.Attack, false);
            // A new handler is attached to each track entry this attack starts.
            atkEntry.Event += EntryAtk_Event;
        }
        protected virtual void EntryAtk_Event(Spine.TrackEntry trackEntry, Spine.Event e)
        {
            switch (e.data.name)
            {
                case "1":
                    ActivateTheFirstAffecter();
                    PlayeSound();
                    break;
                case "2":
                    OnFinishCastingSkill();
                    break;
            }
        }
        #endregion

        private void PlayeSound()
        {
            if (dkUlti.IsInDragonForm)
            {
                SoundManager.PlaySound(sfx_DragonAttack);
                return;
            }

            SoundManager.PlaySound(sfx_HumanAttack[Sfx_Index]);
        }

        #region Behaviors
        protected override void HandleOnCharacterDie()
        {
            base.HandleOnCharacterDie();
            bullet.SetParent(this.transform);
        }
        #endregion
    }
}

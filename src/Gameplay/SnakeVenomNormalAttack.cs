/*
 * Runs a creep's ranged spit attack. A trigger plays Atk1 and starts the cooldown. Spine event "1"
 * launches the next bullet from a pool that wraps around, and event "2" ends the cast. Awake
 * detaches the pooled bullets from the creep. Damage is rebuilt from the stat manager as physical
 * whenever damage or crit stats change, then stored with the TrueDamage type.
 */
using UnityEngine;
using Spine;
using CreepSystem.Models;
using Event = Spine.Event;

namespace Gameplay
{
    public class SnakeVenomNormalAttack : CreepSkill
    {
        [SerializeField] private VenomNormalBullet[] bulletPool;
        private int bulletIndex;
        [SerializeField] private Transform shotPoint;
        [SerializeField] private AudioSource[] audio_Spit;
        private int audioIndex;

        #region DAMAGE STRUCT

        [SerializeField] private SSkillDamages skillDamages;
        #endregion
        [SerializeField] private float speed = 15;
        [SerializeField] private float timeLife = 1;
        public int BulletIndex
        {
            // Post-increments and wraps. With 3 bullets, reads return 0, 1, 2, 0, and so on, while
            // the counter itself keeps growing.
            get { return bulletIndex++ % bulletPool.Length; }
        }

        public int AudioIndex
        {
            get
            {
                // The index advances before it is returned, so the first read gives 1, not 0. With
                // 3 clips the order is 1, 2, 0, 1. With a single clip it is always 0.
                audioIndex = (audioIndex + 1) % audio_Spit.Length;
                return audioIndex;
            }
        }
        protected void EntryAtk_Event(TrackEntry trackEntry, Event e)
        {
            // The Spine event name selects the step: "1" fires, "2" ends the cast, and any other
            // event is ignored.
            switch (e.Data.name)
            {
                case "1":
                    FireBullet();
                    break;
                case "2":
                    OnFinishCastingSkill();
                    break;

                default: break;
            }
        }
        void Awake()
        {
            InitArrows();
        }
        protected override void Start()
        {
            base.Start();
            // Caches the Spine animation state that OnTriggerSkill and Die use, so both need Start
            // to have run first.
            animSpine = components.SkeletonAnimation.state;
        }
        protected override void InitStructDamages()
        {
            skillDamages.characterSource = components.CreepStatsManager;
            skillDamages.skillSource = this;

            HandleOnStatsChanged(ECharacterStat.PhysicDamages);
        }

        protected override void HandleOnStatsChanged(ECharacterStat statType)
        {
            switch (statType)
            {
                case ECharacterStat.PhysicDamages:
                case ECharacterStat.CritRate:
                case ECharacterStat.CritDamage:
                    // The value is cleared and the type set to physical before the stat manager
                    // fills the struct. The type is switched to TrueDamage only afterwards, so the
                    // amount is computed as physical but the stored struct carries TrueDamage.
                    skillDamages.value = 0;
                    skillDamages.type = DamagesType.Physic;
                    skillDamages = statManager.GetSkillDamageStruct(skillDamages);
                    skillDamages.type = DamagesType.TrueDamage;
                    break;

                default: break;
            }
        }
        void InitArrows()
        {
            for (int i = 0; i < bulletPool.Length; i++)
            {
                // Passes each pooled bullet a null parent, so bullets do not follow the creep's
                // transform once launched.
                bulletPool[i].SetParent(null);
            }
        }

        public override void OnTriggerSkill()
        {
            // Does nothing while the skill is unavailable. The cooldown starts only after the
            // animation and its event handler are set up.
            if (!IsAvailable())
                return;

            FlipRotationOnCast();
            controller.ToCastingState(this);
            var trackEntry = animSpine.SetAnimation(0, "Atk1", false);
            // The handler is attached to this one track entry, so it receives events only from
            // this play of Atk1.
            trackEntry.Event += EntryAtk_Event;
            StartCooldown();
        }
        public override void Die()
        {
            // Clears the casting skill and stops movement before entering the die state and
            // playing Die once, without looping.
            skillManager.CurrentCastingSkill = null;
            controller.StopMoving();
            controller.ToDieState();

            animSpine.SetAnimation(0, "Die", false);
        }
        public override void AffectOnTarget(ISkillAffectReceiver affectReceiver)
        {
            affectReceiver.GetDamaged(skillDamages);
            affectReceiver.ShowMeleeHitFx();
        }
        public void FireBullet()
        {
            // Passes the transform's x scale as the direction argument, together with the
            // configured speed and lifetime.
            bulletPool[BulletIndex].SetMoveFromPosition(shotPoint.position, trans.localScale.x, speed, timeLife);

            SoundManager.PlaySound(audio_Spit[AudioIndex]);
        }
    }
}

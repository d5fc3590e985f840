/*
 * The Warlock's basic attack. It fires pooled projectiles at the current accost target and cycles
 * through attack clips and whoosh sounds. A trigger flips the hero, enters casting and plays the
 * next attack clip. Spine event "1" fires a bullet and event "2" ends the cast. Damage comes from
 * a local damage struct that is rebuilt when physical or crit stats change, and damage reported
 * back during a hit is summed and turned into life steal once causing damage finishes.
 */
using UnityEngine;

namespace Gameplay
{
    public class WarlockNormalAttack : HeroSkill
    {
        [SerializeField] private DestinationMoveVelocity[] bulletPool;
        private int bulletIndex = 0;
        [SerializeField] private Transform shotPoint;

        [SerializeField] private string[] strAtkName;
        private int atkIndex;
        private float totalCausedDamage;

        [Header("Sound Effect")]
        [SerializeField] private AudioSource[] audio_Whoosh_Shot;
        private int audio_Whoosh_Index;

        [SerializeField] private SSkillDamages skillDamages = new SSkillDamages();
        private HeroAccostState accostState;

        public string AtkClip
        {
            get
            {
                // The index is advanced before it is read, so with three names the order is 1, 2,
                // 0, 1. The first clip played is index 1 whenever there is more than one name.
                atkIndex = (atkIndex + 1) % strAtkName.Length;
                return strAtkName[atkIndex];
            }
        }

        public int Audio_Whoosh_Index 
        { 
            get 
            {
                // Same advance-then-read cycling as AtkClip, but over the whoosh sound array.
                audio_Whoosh_Index = (audio_Whoosh_Index + 1) % audio_Whoosh_Shot.Length;
                return audio_Whoosh_Index;
            }
        }

        public int BulletIndex
        {
            // The index is read and then incremented, so the bullets are reused in order 0, 1, 2,
            // ... modulo the pool size.
            get { return bulletIndex++ % bulletPool.Length; }
        }

        private void Awake()
        {
            InitBullet();
        }

        protected override void Start()
        {
            base.Start();

            // Cached in Start because FireBullet reads its targetToAccost each shot.
            accostState = controller.accostState;
        }

        private void InitBullet()
        {
            for (int i = 0; i < bulletPool.Length; i++)
            {
                bulletPool[i].Init();
            }
        }

        protected override void InitStructDamages()
        {
            skillDamages.characterSource = components.HeroStatsManager;
            skillDamages.skillSource = this;
            // The sources are set first so the stat manager can fill in the struct. The recompute
            // is forced through the same path used for stat changes.
            HandleOnStatsChanged(ECharacterStat.PhysicDamages);
        }

        protected override void HandleOnStatsChanged(ECharacterStat statType)
        {
            switch (statType)
            {
                case ECharacterStat.PhysicDamages:
                case ECharacterStat.CritRate:
                case ECharacterStat.CritDamage:
                    // The value is zeroed before the struct is handed to the stat manager, so the
                    // result comes only from the current stats rather than adding to the old
                    // value.
                    skillDamages.value = 0;
                    skillDamages = statManager.GetSkillDamageStruct(skillDamages);
                    break;
            }
        }

        public override bool IsAvailable()
        {
            // Only the ready flag is checked, and OnTriggerSkill never starts a cooldown, so this
            // attack is limited only by isReady.
            return isReady;
        }

        public override void OnTriggerSkill()
        {
            if (!IsAvailable()) return;
            FlipRotationOnCast();
            controller.ToCastingState(this);
            SetAnimation();
        }

        public override void AffectOnTarget(ISkillAffectReceiver affectReceiver)
        {
            affectReceiver.GetDamaged(skillDamages);
            affectReceiver.ShowMeleeHitFx();
        }

        public override void ReportTakenDamage(float value)
        {
            // Damage is summed across all hits of one attack until OnFinishCausingDamage uses it.
            totalCausedDamage += value;
        }

        public override void OnFinishCausingDamage()
        {
            // Life steal is applied once on the total, and the total is reset so the next attack
            // starts from 0. If nothing was dealt, no call is made.
            if (totalCausedDamage > 0)
            {
                statManager.StealLifeOnCausedDamage(totalCausedDamage);
                totalCausedDamage = 0;
            }
        }

        private void FireBullet()
        {
            // The bullet flies from shotPoint to the accost target's position at the time of
            // firing, so a target must be set when event "1" fires.
            bulletPool[BulletIndex].SetMoveToTarget(accostState.targetToAccost.position, shotPoint.position);
            SoundManager.PlaySound(audio_Whoosh_Shot[Audio_Whoosh_Index]);
        }

        #region Animation Processing

        protected virtual void SetAnimation()
        {
            var _entryAtk = controller.SetAnimation(AtkClip, AnimationType.Attack, false);
            _entryAtk.Event += EntryAtk_Event;
        }

        protected virtual void EntryAtk_Event(Spine.TrackEntry trackEntry, Spine.Event e)
        {
            switch (e.data.name)
            {
                case "1":
                    FireBullet();
                    break;
                case "2":
                    OnFinishCastingSkill();
                    break;
            }
        }

        #endregion
    }
}

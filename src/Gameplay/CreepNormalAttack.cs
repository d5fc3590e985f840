/*
 * Basic attack skill for creeps. Each trigger faces the target, puts the controller into casting,
 * plays the next name from strAtkName at attack speed and starts the cooldown. Spine event "1" on
 * that track entry turns on the first affect sender and plays the attack sound, and event "2" ends
 * the cast so the controller chooses its next action. Hits apply skillDamages, which is rebuilt
 * from the stats manager whenever physical damage or crit stats change.
 */
using UnityEngine;
using Spine;

namespace Gameplay
{
    public class CreepNormalAttack : CreepSkill
    {
        /// <summary>
        /// Index into strAtkName of the attack name last played.
        /// </summary>
        protected int atkNumber;
        protected int totalCausedDamage;
        [SerializeField] private AudioSource mainAudioSource;
        [SerializeField] protected SSkillDamages skillDamages = default(SSkillDamages);
        [SerializeField] protected string[] strAtkName = new string[0];

        #region Configurate

        protected override void InitStructDamages()
        {
            // The character and skill sources are set before the first damage build so the stats
            // manager sees them.
            skillDamages.characterSource = components.CreepStatsManager;
            skillDamages.skillSource = this;
            // Passing PhysicDamages forces the same rebuild used for a stat change, giving the
            // struct its initial values.
            HandleOnStatsChanged(ECharacterStat.PhysicDamages);
        }

        protected override void HandleOnStatsChanged(ECharacterStat statType)
        {
            switch (statType)
            {
                case ECharacterStat.PhysicDamages:
                case ECharacterStat.CritRate:
                case ECharacterStat.CritDamage:
                    // The value is cleared before the struct is handed to statManager, whose
                    // returned struct replaces the field.
                    skillDamages.value = 0;
                    skillDamages = statManager.GetSkillDamageStruct(skillDamages);
                    break;
                default:
                    break;
            }
        }

        protected void EntryAtk_Event(Spine.AnimationState state, int trackIndex, Spine.Event e)
        {
            switch (e.Data.name)
            {
                case "1":
                    ActivateTheFirstAffecter();
                    break;
                case "2":
                    OnFinishCastingSkill();
                    break;
                default:
                    break;
            }
        }
        #endregion

        string AnimAtk
        {
            get
            {
                // The index is advanced before reading, so with three names and atkNumber 0 the
                // first attack uses index 1, then 2, 0, 1 and so on; one name always gives index
                // 0, and an empty array makes the integer modulo by zero throw.
                atkNumber = (atkNumber + 1) % strAtkName.Length;
                return strAtkName[atkNumber];
            }
        }


        #region State_Methode

        public override void OnTriggerSkill()
        {
            // A skill on cooldown ignores the trigger.
            if (!isReady) return;
            // Facing depends on the controller's accost target, so one must be set before
            // triggering.
            FlipRotationOnCast();
            controller.ToCastingState(this);
            SetAnimation();
            StartCooldown();
        }

        public override void AffectOnTarget(ISkillAffectReceiver affectReceiver)
        {
            affectReceiver.GetDamaged(skillDamages);
            affectReceiver.ShowMeleeHitFx();
        }

        public override void GetSilent(bool isActivation)
        {
        }

        public override void ReportTakenDamage(float value)
        {
        }

        #endregion

        #region FUNCTIONS
        public override void OnFinishCausingDamage()
        {
            // Turns off the sender that event "1" turned on, ending the hit window.
            DeactivateTheFirstAffecter();
        }

        protected virtual void SetAnimation()
        {
            TrackEntry entry = controller.SetAnimation(AnimAtk, AnimationType.Attack);
            // The handler is attached to this attack's own TrackEntry, so each attack gets one
            // subscription on a fresh entry rather than piling handlers on a shared one.
            entry.Event += EntryAtk_Event;
        }

        protected virtual void EntryAtk_Event(Spine.TrackEntry trackEntry, Spine.Event e)
        {
            switch (e.Data.name)
            {
                case "1":
                    ActivateTheFirstAffecter();
                    PlayMainSound();
                    break;
                case "2":
                    OnFinishCastingSkill();
                    break;
                default:
                    break;
            }
        }
        #endregion

        protected virtual void PlayMainSound()
        {
            SoundManager.PlaySound(mainAudioSource);
        }
    }
}

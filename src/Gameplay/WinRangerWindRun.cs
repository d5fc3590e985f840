/*
 * A self-buff skill. A cast enters the casting state, plays the animation and starts the cooldown.
 * Event "1" applies the move-speed and dodge buffs, starts the wind effect and looping sound, and
 * schedules StopEffect after the move-speed buff's duration. Event "2" ends the cast.
 */
namespace Gameplay
{
    using UnityEngine;

    public class WinRangerWindRun : HeroSkill
    {
        [Space(30)][Header("Skill Database")]
        [SerializeField] private SingleValueConfig cooldownData;
        [SerializeField] private PairValueConfig moveSpeedBuffsData;

        [Header("Effect Visual")]
        [SerializeField] private ParticleSystem windRunEffect;
        [SerializeField] private AudioSource asSoundTrigger;
        [SerializeField] private AudioSource asSoundLoop;

        [Space(30)][SerializeField] private SStatEffect moveSpeedBuff = new SStatEffect();
        [SerializeField] private SStatEffect dodgeBuff = new SStatEffect();

        public override void GetSkillStatsOnLevel(int level)
        {
            base.GetSkillStatsOnLevel(level);
            // The level value replaces cooldown; InitStructDamages runs cooldown reduction on
            // whatever value is current when it is called.
            cooldown = cooldownData.GetIndexValue(level);
            moveSpeedBuff.value = moveSpeedBuffsData.GetValueAndDurationStats(level).value;
            // Only the move-speed buff is level-driven; the dodge buff keeps its serialized
            // values.
            moveSpeedBuff.duration = moveSpeedBuffsData.GetValueAndDurationStats(level).duration;
        }

        protected override void InitStructDamages()
        {
            cooldown = statManager.GetCooldownRedutionStat(cooldown);
        }

        public override void OnTriggerSkill()
        {
            // An unavailable skill returns without entering the casting state or starting the
            // cooldown.
            if (!IsAvailable())
            {
                return;
            }

            controller.ToCastingState(this);
            SetAnimation();
            StartCooldown();
        }

        public override void ActivateTheFirstAffecter()
        {
            statManager.GetBuffs(moveSpeedBuff);
            statManager.GetBuffs(dodgeBuff);

            windRunEffect.Play();

            SoundManager.PlaySound(asSoundTrigger);
            SoundManager.PlaySound(asSoundLoop);

            // Visuals and the loop sound last as long as the move-speed buff, however long the
            // dodge buff lasts.
            Invoke("StopEffect", moveSpeedBuff.duration);
        }

        private void StopEffect()
        {
            SoundManager.StopSound(asSoundLoop);
            windRunEffect.Stop();
        }

        protected virtual void SetAnimation()
        {
            Spine.TrackEntry entryAtk = controller.SetAnimation(CommonStaticFields.GetSkillAnim(skillNumber), AnimationType.Attack);
            entryAtk.Event += EntryAtk_Event;
        }

        protected virtual void EntryAtk_Event(Spine.TrackEntry trackEntry, Spine.Event e)
        {
            switch (e.data.name)
            {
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

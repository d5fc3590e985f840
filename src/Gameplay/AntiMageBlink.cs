/*
 * Teleports the hero a level-based distance in the direction it faces, clamped to the stage edges,
 * when the cast animation reaches its finishing event. A trigger first checks availability, then
 * enters the casting state, starts the animation and starts the cooldown. The jump, the particle
 * effect and the sound all happen later, in OnFinishCastingSkill, when the Spine event "2" fires.
 */
using UnityEngine;

namespace Gameplay
{
    public class AntiMageBlink : HeroSkill
    {
        [SerializeField] private SingleValueConfig cooldownData;
        [SerializeField] private SingleValueConfig blinkDistanceData;

        private float blinkDistance;

        [SerializeField]
        public ParticleSystem fxBlink;

        [SerializeField] private AudioSource asSoundFx;

        public override void GetSkillStatsOnLevel(int level)
        {
            base.GetSkillStatsOnLevel(level);
            // The raw level value set here is reduced by cooldown reduction in InitStructDamages,
            // so that reduction applies to whatever cooldown holds when it runs.
            cooldown = cooldownData.GetIndexValue(level);
            blinkDistance = blinkDistanceData.GetIndexValue(level);
        }

        protected override void InitStructDamages()
        {
            base.InitStructDamages();

            cooldown = statManager.GetCooldownRedutionStat(cooldown);
        }

        public override void OnTriggerSkill()
        {
            if (!IsAvailable()) return;
            if (controller.isAutoMode)
                FlipRotationOnCast();
            controller.ToCastingState(this);
            SetAnimation();
            StartCooldown();

        }

        public override void OnFinishCastingSkill()
        {
            // The distance is multiplied by localScale.x, so the facing sign picks the direction.
            // For example, x = 3, blinkDistance = 5 and scale -1 give -2, which is then clamped
            // into [Left, Right]. Only x changes; y and z are kept.
            var _position = new Vector3(Mathf.Clamp(trans.position.x + blinkDistance * trans.localScale.x, BackgroundBoundaries.Left, BackgroundBoundaries.Right), trans.position.y, trans.position.z);
            trans.position = _position;
            fxBlink.Play();
            base.OnFinishCastingSkill();
            SoundManager.PlaySound(asSoundFx);
        }
        #region Animation Processing

        protected virtual void SetAnimation()
        {
            var _entryAtk = controller.SetAnimation(CommonStaticFields.GetSkillAnim(skillNumber), AnimationType.Attack, false);
            // A handler is attached to the new track entry on every cast, so the events of each
            // animation run reach EntryAtk_Event.
            _entryAtk.Event += EntryAtk_Event;
        }

        protected virtual void EntryAtk_Event(Spine.TrackEntry trackEntry, Spine.Event e)
        {
            // Only event "2" is handled. It ends the cast and carries out the blink; any other
            // event name is ignored.
            switch (e.data.name)
            {
                case "2":
                    OnFinishCastingSkill();
                    break;
            }
        }

        #endregion
    }
}

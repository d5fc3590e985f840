/*
 * Runs a heavy single strike that damages and stuns each target it hits. A cast darkens the
 * screen, starts the cooldown and plays the attack animation. Event "1" places and faces the
 * effect, enables the affecter, shakes the screen and plays the sound, and event "2" ends the
 * cast. The damage values come from the HeroSkillDamage base.
 */
using UnityEngine;

namespace Gameplay
{
    public class AxeCullingBlade : HeroSkillDamage
    {
        [Header("Skill Database")]
        [Space(20f), SerializeField] private SingleValueConfig stunEffectData;
        [Space(20f), SerializeField] private SBadEffect stunEffect = new SBadEffect();

        [Header("Effect Visual")]
        [Space(20f), SerializeField] private SShakeScreenEffect shakeOnCulling = new SShakeScreenEffect();
        [SerializeField] private SDarkScreenEffect darkSceenEffect = new SDarkScreenEffect();

        [SerializeField] private SpineEffectAnimationEventTrigger fx_CullingBlade;
        [SerializeField] private float offsetFxPositionX = 4f;
        [SerializeField] private AudioSource audioEffect = new AudioSource();

        protected override void InitSkill()
        {
            base.InitSkill();
            fx_CullingBlade.Init(null, false);
        }

        public override void GetSkillStatsOnLevel(int level)
        {
            base.GetSkillStatsOnLevel(level);

            // Only the stun duration changes with level here; damage scaling is left to the base.
            stunEffect.duration = stunEffectData.GetIndexValue(level);
        }

        public override void OnTriggerSkill()
        {
            if (IsAvailable() == false) { return; }

            if (controller.isAutoMode) { FlipRotationOnCast(); }

            controller.ToCastingState(this);
            // The screen darkens at cast time, before the animation reaches its hit event.
            GameplayEffector.ShowDarkScreenEffect(darkSceenEffect);

            StartCooldown();

            SetAnimation();
        }

        public override void AffectOnTarget(ISkillAffectReceiver affectReceiver)
        {
            affectReceiver.GetDamaged(skillDamages);
            affectReceiver.GetBadEffect(stunEffect);
            affectReceiver.ShowMeleeHitFx();
        }

        private void ActivateEffectVision()
        {
            // The effect sits offsetFxPositionX ahead of the hero; the sign of the x scale picks
            // the side.
            fx_CullingBlade.position = new Vector3(
                trans.position.x + Mathf.Sign(trans.localScale.x) * offsetFxPositionX,
                trans.position.y,
                trans.position.z
                );
            // Copying the hero's x scale mirrors the effect to the facing direction, while y and z
            // stay at 1.
            fx_CullingBlade.localScale = new Vector3(trans.localScale.x, 1f, 1f);
            fx_CullingBlade.SetAnimation(true, "animation", false);

            // The affecter is enabled on the same event that shows the blade.
            ActivateTheFirstAffecter();

            ShakeOnHit();

            SoundManager.PlaySound(audioEffect);
        }

        protected override void HandleOnCharacterDie()
        {
            base.HandleOnCharacterDie();
            // On death the effect is placed back under this skill's transform.
            fx_CullingBlade.SetParent(transform);
        }

        protected override void EntryAtk_Event(Spine.TrackEntry trackEntry, Spine.Event e)
        {
            switch (e.data.name)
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
    }
}

/*
 * Self-buff that, for a timed window, turns the sniper's normal attacks into power shots with
 * extra damage and a slow. Level stats set the cooldown, the bonus, the window length and the
 * slow, and push the slow and the bonus into SniperNormalAttack. Casting plays the skill
 * animation. Its first event enables power shots, switches the skeleton skin and schedules
 * DisableEffect after the window, and its second event ends the cast.
 */
using UnityEngine;

namespace Gameplay
{
    public class SniperHeadShot : HeroSkill
    {
        #region Important Params

        [SerializeField]
        private float physicDamageBonus, duration;

        [SerializeField]
        private SStatEffect slowEffect = new SStatEffect();

        [SerializeField]
        private SingleValueConfig cooldownData;

        [SerializeField]
        private SingleValueConfig durationData;

        [SerializeField]
        private SingleValueConfig damageData;

        [SerializeField]
        private PairValueConfig slowEffectData;

        [SerializeField]
        private SniperNormalAttack normalAttack;

        [SerializeField]
        private AudioSource asPowerUp;
        #endregion

        #region Implementations
        public void GetRangeBonus(float rangeBonus)
        {
            horizontalRange += rangeBonus;
        }
        #endregion

        #region Override Methods
        public override void GetSkillStatsOnLevel(int level)
        {
            base.GetSkillStatsOnLevel(level);
            // The cooldown comes from level data here, and InitStructDamages applies cooldown
            // reduction to this field.
            cooldown = cooldownData.GetIndexValue(level);
            physicDamageBonus = damageData.GetIndexValue(level);
            duration = durationData.GetIndexValue(level);
            slowEffect.duration = slowEffectData.GetValueAndDurationStats(level).duration;
            slowEffect.value = slowEffectData.GetValueAndDurationStats(level).value;
            // The normal attack stores these values, so they are pushed again every time the level
            // changes.
            normalAttack.GetAffectFromPassive(slowEffect, physicDamageBonus);
        }

        protected override void InitStructDamages()
        {
            cooldown = statManager.GetCooldownRedutionStat(cooldown);
        }

        public override void OnTriggerSkill()
        {
            if (!isReady)
            {
                return;
            }

            controller.ToCastingState(this);
            SetAnimation();
            StartCooldown();
        }

        public override void ActivateTheFirstAffecter()
        {
            normalAttack.IsPowerShot = true;
            anim.skeleton.SetSkin("2");
            Invoke("DisableEffect", duration);
        }

        /// <summary>
        /// Reverses both changes: power shots are turned off and the skin goes back to "1".
        /// </summary>
        private void DisableEffect()
        {
            normalAttack.IsPowerShot = false;
            anim.skeleton.SetSkin("1");
        }

        protected virtual void SetAnimation()
        {
            // The handler is registered on this track entry only, so only events from this cast
            // reach EntryAtk_Event.
            var trackEntry = controller.SetAnimation(CommonStaticFields.GetSkillAnim(skillNumber), AnimationType.Attack, false);
            trackEntry.Event += EntryAtk_Event;
        }

        protected virtual void EntryAtk_Event(Spine.TrackEntry trackEntry, Spine.Event e)
        {
            switch (e.data.name)
            {
                case "1":
                        ActivateTheFirstAffecter();
                        SoundManager.PlaySound(asPowerUp);
                    break;
                case "2":
                    OnFinishCastingSkill();
                    break;
            }
        }
        #endregion
    }
}

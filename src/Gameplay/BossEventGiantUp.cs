/*
 * One-time boss transformation triggered by low health. Start subscribes to health changes. Once
 * the health rate falls to or below the level threshold, the skill becomes ready, and casting it
 * latches isTriggeredGiant so it can never run again. Animation event "1" swaps the skin, scales
 * the boss up by half and buffs several stats, and event "2" ends the cast.
 */
using Spine;
using Spine.Unity;
using UnityEngine;

namespace Gameplay
{
    /// <summary>
    /// boss event skill trigger when boss health is lower than 20
    /// become Giant and increase skill power
    /// </summary>
    public class BossEventGiantUp : HeroSkill
    {
        [SerializeField]
        private SingleValueConfig   giantUpHealthData;
        [SerializeField]
        private SingleValueConfig   powerUpFactorData;
        [SerializeField]
        private SingleValueConfig   durationData;
        /// <summary>
        /// with lower than this health percert -> become giant
        /// </summary>
        private float               healthRateToGiantUp = 0.2f;
        [SerializeField]
        private SStatEffect         power = new SStatEffect();

        [SerializeField]
        private SpineEffectAnimationEventTrigger fxGiantUp;

        private bool isTriggeredGiant = false;

        protected override void Start()
        {
            base.Start();

            statManager.AddHealthChangedListener(OnHealthChanged, true);
            fxGiantUp.Init(false);
        }
        private void OnHealthChanged()
        {
            // Once the transformation has been cast, further health changes are ignored, so the
            // skill does not become ready again.
            if (isTriggeredGiant)
            {
                return;
            }

            // With a threshold of 0.2, a drop to 19% health sets isReady; 25% leaves it unchanged.
            if(statManager.GetHealthRate() <= healthRateToGiantUp)
            {
                isReady = true;
            }
        }
        public override void GetSkillStatsOnLevel(int level)
        {
            base.GetSkillStatsOnLevel(level);
            // The threshold, buff value and buff duration all come from the level's config
            // entries.
            healthRateToGiantUp = giantUpHealthData.GetIndexValue(level);
            power.value = powerUpFactorData.GetIndexValue(level);
            power.duration = durationData.GetIndexValue(level);
        }
        public override void OnTriggerSkill()
        {
            if (!IsAvailable() )
            {
                return;
            }
            isTriggeredGiant = true;
            FlipRotationOnCast();
            controller.ToCastingState(this);
            SetAnimation();
            StartCooldown();
        }
        public override bool IsAvailable()
        {
            // Replaces the base availability check entirely: only the latch and the ready flag
            // matter.
            return !isTriggeredGiant && isReady;
        }
        protected virtual void SetAnimation()
        {
            TrackEntry entryAtk = controller.SetAnimation("Passive", AnimationType.None, false);
            
            entryAtk.Event += EntryAtk_Event;

            fxGiantUp.SetAnimation(true, "animation", false);
        }
        protected virtual void EntryAtk_Event(TrackEntry trackEntry, Spine.Event e)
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
        public override void ActivateTheFirstAffecter()
        {
            components.SkeletonAnimation.skeleton.SetSkin("2");
            // Multiplying the whole scale keeps the sign of x, so the facing direction survives
            // the growth.
            trans.localScale *= 1.5f;
            GetPoweredUp();
        }

        private void GetPoweredUp()
        {
            // One effect is reused for every stat by changing only its stat field, so every buff
            // gets the same value and duration set in GetSkillStatsOnLevel.
            power.stat = ECharacterStat.Armor;
            statManager.GetBuffs(power);

            power.stat = ECharacterStat.AttackSpeed;
            statManager.GetBuffs(power);

            power.stat = ECharacterStat.HealthRegen;
            statManager.GetBuffs(power);

            power.stat = ECharacterStat.MagicResist;
            statManager.GetBuffs(power);

            power.stat = ECharacterStat.MoveSpeed;
            statManager.GetBuffs(power);

            power.stat = ECharacterStat.PhysicDamages;
            statManager.GetBuffs(power);

            power.stat = ECharacterStat.MagicDamages;
            statManager.GetBuffs(power);
        }
        private void PowerDown()
        {

        }

        protected override void HandleOnCharacterDie()
        {
            base.HandleOnCharacterDie();
            // CancelInvoke with no arguments cancels every pending Invoke on this component.
            CancelInvoke(); //stop toggle deactivate affecter
        }
    }
}

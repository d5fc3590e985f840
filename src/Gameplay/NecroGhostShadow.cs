/*
 * Turns the Necro into a ghost form for a level-scaled duration. Animation event "1" applies a
 * physical-resist buff, sets a magic-damage-taken multiplier on the Necro stat manager, swaps the
 * skin and starts a repeating tick every delayActiveSlow seconds. Each tick enables the first
 * affect sender, and receivers it reaches get a slow. The tick counts down activeTimeLeft, which
 * SetAnimation resets to the duration, and ends the form through StopEffect; death also calls
 * StopEffect.
 */
using UnityEngine;


namespace Gameplay
{
    // NecroGhostShadow
    public class NecroGhostShadow : HeroSkillDamage
    {
        [SerializeField]
        SingleValueConfig durationData;
        [SerializeField]
        SingleValueConfig slowEffectData;
        [SerializeField]
        SingleValueConfig takenMagicFactorData;

        [SerializeField]
        NecroStatManager necroStatManager;
        [SerializeField]
        SStatEffect physicResistBuff = new SStatEffect();

        [SerializeField]
        SStatEffect slowEffect = new SStatEffect();

        [SerializeField]
        ParticleSystem fxGhost;
        float duration;
        float takenMagicFactor;
        float activeTimeLeft;
        [SerializeField]
        float delayActiveSlow = 0.5f;
        public override void GetSkillStatsOnLevel(int level)
        {
            base.GetSkillStatsOnLevel(level);
            this.duration = this.durationData.GetIndexValue(level);
            this.slowEffect.value = this.slowEffectData.GetIndexValue(level);
            this.slowEffect.duration = this.duration;
            physicResistBuff.duration = this.duration;
            // Stored as one plus the configured value, so a config of 0.25 gives a factor of 1.25,
            // which NecroStatManager multiplies into magic damage taken.
            takenMagicFactor = takenMagicFactorData.GetIndexValue(level) + 1;
        }

        protected override void InitStructDamages()
        {
            // Overrides the base setup without calling it, so the only work here is passing the
            // cooldown through the stat manager's cooldown reduction.
            cooldown = statManager.GetCooldownRedutionStat(cooldown);
        }
        protected override void HandleOnStatsChanged(ECharacterStat statType)
        {
        }
        public override void AffectOnTarget(ISkillAffectReceiver affectReceiver)
        {
            affectReceiver.GetDebuffs(slowEffect);
        }

        protected override void SetAnimation()
        {
            base.SetAnimation();
            // Resetting here means each cast restarts the countdown from the full duration.
            activeTimeLeft = duration;

        }
        protected override void EntryAtk_Event(Spine.TrackEntry trackEntry, Spine.Event e)
        {
            switch (e.data.name)
            {
                case "1":

                    necroStatManager.GetBuffs(physicResistBuff);
                    necroStatManager.SetTakenMagicDamageFactor(takenMagicFactor);
                    CommonStaticFields.ChangeSkin(anim, "2");
                    // Cancelling first keeps a recast from stacking a second repeating tick on top
                    // of the running one.
                    CancelInvoke("ActivateTheFirstAffecter");
                    InvokeRepeating("ActivateTheFirstAffecter", delayActiveSlow, delayActiveSlow);
                    fxGhost.Play();
                    PlayMainSfxSound();
                    break;
                case "2":
                    OnFinishCastingSkill();
                    break;
            }
        }
        public override void ActivateTheFirstAffecter()
        {
            affectSenders[0].SetActive(true);
            // Example: with a duration of 3 and a delay of 0.5, the sixth tick brings
            // activeTimeLeft to 0 and the form ends.
            activeTimeLeft -= delayActiveSlow;
            if (activeTimeLeft <= 0)
            {
                StopEffect();
            }
        }

        void StopEffect()
        {
            CancelInvoke("ActivateTheFirstAffecter");
            // A factor of 1 restores normal magic damage taken.
            necroStatManager.SetTakenMagicDamageFactor(1);
            CommonStaticFields.ChangeSkin(anim, "1");
            fxGhost.Stop();
        }
        protected override void HandleOnCharacterDie()
        {
            base.HandleOnCharacterDie();
            StopEffect();
        }
    }
}

/*
 * Passive that calls ActivateTheFirstAffecter every second, starting one second after Start, and
 * starts its sound at the same time. Its damage value is read from damageData at the stored skill
 * level. Dying cancels the repeat and stops the sound.
 */
using UnityEngine;

namespace Gameplay
{
    // NecroPassive
    public class NecroPassive : HeroSkillDamage
    {
        protected override void Start()
        {
            base.Start();
            InvokeRepeating("ActivateTheFirstAffecter", 1, 1);
            PlayMainSfxSound();
        }
        public override void GetSkillStatsOnLevel(int level)
        {
            // Only records the level; InitStructDamages reads it to fill the damage value.
            skillLevel = level;
        }

        protected override void InitStructDamages()
        {
            skillDamages.characterSource = components.HeroStatsManager;
            skillDamages.skillSource = this;
            skillDamages.value = damageData.GetIndexValue(skillLevel);
        }
        protected override void HandleOnStatsChanged(ECharacterStat statType)
        {
        }

        protected override void HandleOnCharacterDie()
        {
            base.HandleOnCharacterDie();
            CancelInvoke("ActivateTheFirstAffecter");
            SoundManager.StopSound(mainSoundFx);
        }
    }
}

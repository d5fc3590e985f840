/*
 * Area skill that reaches both sides. The sender is put on a world layer. Receivers on the
 * caster's party get a healing buff, and all others take skill damage with a melee hit effect.
 * Activation enables the first sender, plays the purification effect once and plays its sound.
 */
using UnityEngine;

namespace Gameplay
{
    // OmniPurification - skill2
    public class OmniPurification : HeroSkillDamage
    {
        [SerializeField]
        SingleValueConfig healingData;

        [SerializeField]
        SStatEffect healingBuffs = new SStatEffect();

        [SerializeField]
        SpineEffectAnimationEventTrigger fx_Purification;
        protected override void Start()
        {
            base.Start();
            fx_Purification.Init(false);
        }
        public override void SetAffacterLayer(bool isAlly)
        {
            // Ignores isAlly so the collider reaches allies and enemies alike, leaving
            // AffectOnTarget to tell them apart.
            for (int i = 0; i < affectSenders.Count; i++)
            {
                affectSenders[i].SetLayerAsWorldAffecter();
            }
        }
        public override void GetSkillStatsOnLevel(int level)
        {
            base.GetSkillStatsOnLevel(level);
            this.healingBuffs.value = this.healingData.GetIndexValue(level);
        }

        public override void AffectOnTarget(ISkillAffectReceiver affectReceiver)
        {
            if (affectReceiver.IsAlly == controller.isAlly)
            {
                affectReceiver.GetBuffs(healingBuffs);
            }
            else
            {
                affectReceiver.GetDamaged(skillDamages);
                affectReceiver.ShowMeleeHitFx();
            }
        }

        public override void ActivateTheFirstAffecter()
        {
            affectSenders[0].SetActive(true);
            fx_Purification.SetAnimation(true, "animation", false);
            SoundManager.PlaySound(mainSoundFx);
        }
        /// <summary>
        /// Left empty so this skill causes no screen shake.
        /// </summary>
        public override void ShakeOnHit()
        {

        }
    }
}

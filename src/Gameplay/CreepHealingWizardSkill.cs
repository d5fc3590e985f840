/*
 * A healing skill. Triggering it casts the skill animation and starts the cooldown at once.
 * Animation event "1" activates the first affecter, whose targets get heroHealingBuff if they are
 * heroes or creepHealingBuff if they are creeps. Event "2" ends the cast.
 */
using UnityEngine;

namespace Gameplay
{
    public class CreepHealingWizardSkill : CreepSkill
    {
        [SerializeField]
        private SStatEffect creepHealingBuff = default;
        [SerializeField]
        private SStatEffect heroHealingBuff = default;

        public override void SetAffacterLayer(bool isAlly)
        {
            for (int i = 0; i < affectSenders.Count; i++)
            {
                // The side flag is inverted before it reaches each sender, as in RedKnightShield's
                // aura.
                affectSenders[i].SetLayerOnParty(!isAlly);
            }
        }

        public override void OnTriggerSkill()
        {
            if (!IsAvailable())
                return;

            FlipRotationOnCast();
            controller.ToCastingState(this);
            SetAnimation();
            // The cooldown runs from the trigger, not from the end of the animation.
            StartCooldown();
        }

        public override void AffectOnTarget(ISkillAffectReceiver affectReceiver)
        {
            switch (affectReceiver.CharacterType)
            {
                case ECharacterType.Hero:
                    affectReceiver.GetBuffs(heroHealingBuff);
                    break;
                case ECharacterType.Creep:
                    affectReceiver.GetBuffs(creepHealingBuff);
                    break;
                // Daily and world bosses receive no healing.
                case ECharacterType.DailyBoss:
                    break;
                case ECharacterType.WorldBoss:
                    break;
                default:
                    break;
            }
        }

        protected void SetAnimation()
        {
            var trackEntry = animSpine.SetAnimation(0, CommonStaticFields.GetSkillAnim(skillNumber), false);

            trackEntry.Event += EntryAtk_Event;
        }
        protected void EntryAtk_Event(Spine.TrackEntry trackEntry, Spine.Event e)
        {
            switch (e.Data.Name)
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

    }
}

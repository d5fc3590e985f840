/*
 * Shared base for turret skills. On start, an ally turret binds its cached button for skillNumber,
 * the cooldown is set, and the component is disabled so Update stays idle until a subclass enables
 * it. Death hides the button. Each cooldown refresh triggers the skill again for auto turrets.
 */
using Common.Utilities;
using Database;
using UnityEngine;

namespace Gameplay.Combat
{
    public class TurretSkill : Skill
    {
        public override void OnStartSkill()
        {
            base.OnStartSkill();
            if (character.IsAlly)
            {
                groupButtonSkill = GameplayComponentCacher.Instance.GetTurretButtonSkillVisual(skillNumber);
                // The button is only set up when the cacher has one for this skill number.
                if (groupButtonSkill != null)
                {
                    groupButtonSkill.InitButtonSkill(skillIcon, OnTriggerController);
                }
            }
            SetCooldown(cooldown);
            enabled = false;
        }

        public virtual void OnProjectTileImpacted(Vector3 position)
        {
        }

        public override void OnCharacterDead()
        {
            base.OnCharacterDead();
            if (groupButtonSkill != null)
            {
                groupButtonSkill.gameObject.SetActive(false);
            }
        }

        public override void RefreshCooldown()
        {
            base.RefreshCooldown();
            if (character.IsAuto)
            {
                // Triggering on refresh forms an auto loop: the subclass trigger starts the
                // cooldown again, which leads to the next refresh.
                OnTriggerSkill();
            }
        }
    }
}

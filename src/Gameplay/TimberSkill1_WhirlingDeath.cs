/*
 * Plays the skill animation once without looping, hooks that track's event to EntryAtk_Event, and
 * plays the main sound effect.
 */
using Spine;
using UnityEngine;

namespace Gameplay
{
	public class TimberSkill1_WhirlingDeath : HeroSkillDamage
	{
        protected override void SetAnimation()
        {
            TrackEntry entry = controller.SetAnimation(CommonStaticFields.GetSkillAnim(skillNumber), AnimationType.None, false);
            entry.Event += EntryAtk_Event;
            PlayMainSfxSound();
        }
    }
}

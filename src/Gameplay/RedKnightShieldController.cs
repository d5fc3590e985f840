/*
 * When spawned, plays the born animation once, then after 0.6 s selects a skill and casts it at
 * once, which starts the shield's aura.
 */
using UnityEngine;
namespace Gameplay
{
    public class RedKnightShieldController : IdleObjectController
    {
        protected override void DoStuffOnSpawned()
        {
            base.DoStuffOnSpawned();

            SetAnimation(CommonStaticFields.ANIMATION_BORN, AnimationType.None, false);

            Invoke("SelectSkillToCast", 0.6f);
        }

        public override void SelectSkillToCast()
        {
            base.SelectSkillToCast();

            creepSkillManager.CastSelectedSkill();
        }
    }
}

/*
 * A basic attack that enters casting, starts the cooldown and plays one of two attack animations
 * at random. The cast ends on that animation's event "2".
 */
using Spine;
using UnityEngine;

namespace Gameplay
{
    public class RoshanNormalAttack : HeroSkill
    {
        public override void OnTriggerSkill()
        {
            controller.ToCastingState(this);
            SetAnimation();
            StartCooldown();
        }
        protected virtual void SetAnimation()
        {
            TrackEntry trackEntry = new TrackEntry();
            // Integer Random.Range excludes its maximum, so this gives 0 or 1, an even pick
            // between Atk1 and Atk2.
            int random = UnityEngine.Random.Range(0, 2);
            if(random == 0)
            {
                trackEntry = controller.SetAnimation("Atk1", AnimationType.Attack, false);
            }
            else
            {
                trackEntry = controller.SetAnimation("Atk2", AnimationType.Attack, false);
            }
            trackEntry.Event += EntryAtk_Event;
        }

        protected virtual void EntryAtk_Event(TrackEntry trackEntry, Spine.Event e)
        {
            switch(e.data.name) {
                case "2":
                    OnFinishCastingSkill();
                    break;
            }
        }
    }
}

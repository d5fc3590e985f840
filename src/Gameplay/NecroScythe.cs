/*
 * Scythe hit object driven by another skill. Init parents it, hides it and sets its collider
 * object's layer by party. DamageOnPosition places it, mirrors both spine effects to the facing
 * and plays them. ActivateAffacter and OnFinishCausingDamage switch the damaging collider on and
 * off, any receiver entering the trigger is passed to the owning skill's AffectOnTarget, and
 * OnFinishCastingSkill hides everything again.
 */
using UnityEngine;

namespace Gameplay
{
    // NecroScythe
    namespace Necro
    {
        public class NecroScythe : MonoBehaviour, ISkillAffecter
        {
            [SerializeField]
            SpineEffectAnimationEventTrigger fxSpine;
            [SerializeField]
            SpineEffectAnimationEventTrigger fxAxe;


            [SerializeField]
            GameObject affacter;
            ISkill iSkill;
            public void Init(Transform parent, bool isAlly, ISkill skill)
            {
                // Init must run before any trigger, since OnTriggerEnter2D calls through this
                // reference.
                iSkill = skill;
                transform.SetParent(parent);
                fxSpine.Init(false);
                fxAxe.Init(false);

                gameObject.SetActive(false);
                SkillAffectSender.SetGameObjectLayerBaseOnParty(affacter, isAlly);
            }
            public void SetAffacterStuff(ISkill affecter)
            {

            }

            public void OnTriggerEnter2D(Collider2D col)
            {
                ISkillAffectReceiver receiver = ColliderDictionary.GetReceiver(col);
                // Colliders with no registered receiver are ignored.
                if (receiver != null)
                {
                    iSkill.AffectOnTarget(receiver);
                }
            }

            public void DamageOnPosition(Vector3 position, int direction)
            {
                transform.position = position;
                // A direction of -1 mirrors the effects horizontally; 1 leaves them as authored.
                fxSpine.localScale = new Vector3(direction, 1, 1);
                fxAxe.localScale = new Vector3(direction, 1, 1);
                this.gameObject.SetActive(true);
                fxSpine.SetAnimation(true, "animation", false);
                fxAxe.SetAnimation(true, "animation", false);
            }


            public void ActivateAffacter()
            {
                affacter.SetActive(true);
            }


            public void OnFinishCausingDamage()
            {
                // The owning skill is notified before the collider is switched off.
                iSkill.OnFinishCausingDamage();
                affacter.SetActive(false);
            }
            public void OnFinishCastingSkill()
            {
                fxSpine.SetActive(false);
                fxAxe.SetActive(false);
                this.gameObject.SetActive(false);
            }
        }
    }
}

/*
 * Pooled thunder strike. ThunderHit places it, plays the burn particle, turns on a damage trigger
 * for a tenth of a second, and hides the strike after thunderTimeLife seconds. Each hit found
 * through ColliderDictionary is passed to the owning ISkill, which decides the effect, and that
 * skill is told when the damage window closes. Init must run before ThunderHit, because it sets
 * the skill that OnTriggerEnter2D and DisableAffector call into.
 */
using UnityEngine;

namespace Gameplay
{
    public class ThunderGod : MonoBehaviour, ISkillAffecter
    {
        [SerializeField]
        Transform trans;
        [SerializeField]
        ParticleSystem burnParticle;
        [SerializeField]
        GameObject affector;

        [SerializeField]
        float thunderTimeLife = 4;

        ISkill skill;

        public void Init(ISkill source, bool isAlly)
        {
            SetAffacterStuff(source);
            // Detaching from any parent leaves the strike where it lands in world space, so it
            // does not follow the caster.
            SetParent(null);
            SetLayerOnParty(isAlly);
        }

        public void SetParent(Transform parent)
        {
            trans.SetParent(parent);
        }

        public void ThunderHit(Vector3 position)
        {
            trans.position = position;

            gameObject.SetActive(true);
            burnParticle.Play();
            EnableAffector();
            // DisableThunder is invoked by its name as a string, so renaming that method stops the
            // strike from hiding.
            Invoke("DisableThunder", thunderTimeLife);
        }

        void EnableAffector()
        {
            affector.SetActive(true);
            // The trigger is only active for 0.1 seconds, so only contacts inside that window
            // reach OnTriggerEnter2D.
            Invoke("DisableAffector", 0.1f);
        }

        void DisableAffector()
        {
            affector.SetActive(false);
            // Runs once per strike, after its damage window, so the skill can settle totals such
            // as life steal.
            skill.OnFinishCausingDamage();
        }

        void DisableThunder()
        {
            gameObject.SetActive(false);
        }

        public void OnTriggerEnter2D(Collider2D col)
        {
            ISkillAffectReceiver enemyController;
            // Colliders that are not registered in ColliderDictionary are ignored.
            if (ColliderDictionary.skillAffectReceiver.TryGetValue(col, out enemyController))
            {
                skill.AffectOnTarget(enemyController);
            }
        }

        public void SetAffacterStuff(ISkill affecter)
        {
            skill = affecter;
        }

        public void SetLayerOnParty(bool isAllyAttacker)
        {
            // Through the physics layer setup, the chosen layer decides which side's colliders the
            // trigger can touch.
            if (isAllyAttacker)
                affector.layer = CommonStaticFields.allyAttackerLayer;
            else
                affector.layer = CommonStaticFields.enemyAttackerLayer;
        }
    }
}

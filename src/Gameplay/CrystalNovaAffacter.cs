/*
 * Explosion piece of a crystal strike. Init detaches it, puts its collider on a layer chosen by
 * the attacker's side and stores the screen shake, and ExploseAtPosition plays its one-shot
 * animation. The collider is live only from ActivateCollider, which also shakes the screen, until
 * OnFinishCausingDamage turns it off and tells the skill.
 */
namespace Gameplay {
    using UnityEngine;
    using Common.Utilities;
    using DG.Tweening;
    
    public class CrystalNovaAffacter : MonoBehaviour{

        private ISkill skill;

        [SerializeField]
        private GameObject collider;
        [SerializeField] protected SpineEffectAnimationEventTrigger spine;

        protected SShakeScreenEffect shakeOnHit = new SShakeScreenEffect();

        public void Init(ISkill skillSource, bool isAllyAttacker, SShakeScreenEffect shakeOnExplose)
        {
            skill = skillSource;
            transform.SetParent(null);

            if(isAllyAttacker)
                collider.layer = CommonStaticFields.allyAttackerLayer;
            else
                collider.layer = CommonStaticFields.enemyAttackerLayer;

            shakeOnHit = shakeOnExplose;
            spine.Init(false);
        }

        public void ExploseAtPosition(Vector3 position)
        {
            transform.position = position;
            gameObject.SetActive(true);
            spine.SetAnimation(true, "animation", false);
        }

        public void OnFinishCausingDamage(){
            collider.SetActive(false);
            skill.OnFinishCausingDamage();
        }

        public void ActivateCollider()
        {
            collider.SetActive(true);
            GameplayEffector.ShakeScreen(shakeOnHit);
        }
    }
}

/*
 * Pooled gift thrown by the boss. Init parks it inactive and sets its hit layer and effects. Drop
 * shows it and launches it with physics, and Update snaps it onto the given ground height and
 * lands it. Idle waits the set delay before the Die animation. Explose turns on the hit area,
 * effect and sound and hides the gift two seconds later, and every receiver entering the trigger
 * takes the skill's effect plus a push and a knock.
 */
using UnityEngine;

namespace Gameplay
{
    public class SantaExplosionGift : MonoBehaviour
    {
        [SerializeField]
        private Rigidbody2D     rigid2D;
        [SerializeField]
        private Transform       trans;
        [SerializeField]
        private ParticleSystem  fxExplose;
        [SerializeField]
        private GameObject      affector;
        [SerializeField]
        private SpineEffectAnimationEventTrigger spineAnima;
        [SerializeField]
        private MeshRenderer    meshRenderer;
        [SerializeField]
        private AudioSource     sfx;

        private float           ground;
        private ISkill          skillSource;
        [SerializeField]
        private int offsetLayer = 1;

        protected SPushEffect   pushEffect = new SPushEffect();
        protected SKnockEffect  knockEffect = new SKnockEffect();

        [SerializeField]
        private float fallGravity = 2;

        private float delayToExplose;

        public void Init(ISkill skill, bool isAlly, float delay, SPushEffect push, SKnockEffect knock)
        {
            skillSource = skill;
            delayToExplose = delay;
            spineAnima.Init(false);
            gameObject.SetActive(false);
            SetLayerOnParty(isAlly);
            pushEffect = push;
            knockEffect = knock;
        }
        public void Drop(Vector3 dropPosition, Vector2 speed, float groundY)
        {
            // Drawn on top while flying; landing swaps this for a depth based on ground height.
            meshRenderer.sortingOrder = 400;
            trans.position = dropPosition;
            ground = groundY;
            spineAnima.SetActive(true);
            affector.SetActive(false);
            gameObject.SetActive(true);
            rigid2D.gravityScale = fallGravity;
            rigid2D.AddForce(speed);
            // Re-enables Update, which switched itself off on the previous landing.
            enabled = true;
            spineAnima.SetAnimation("Fly", true);
        }
        void Update()
        {
            // Landing is a height check, not a collision: the gift falls freely until it passes
            // below the ground y.
            if (trans.position.y < ground)
            {
                trans.position = new Vector3(trans.position.x, ground);
                OnHitGround();
                enabled = false;
            }
        }
        private void OnHitGround()
        {
            // Lower ground draws in front: ground -1.2 gives 120 + 1 = 121, while ground 0.5 gives
            // -50 + 1 = -49.
            meshRenderer.sortingOrder = (int)(-ground * 100) + offsetLayer;
            rigid2D.gravityScale = 0;
            rigid2D.velocity = Vector2.zero;
            spineAnima.SetAnimation("Land", false);
        }
        public void Idle()
        {
            Invoke("Die", delayToExplose);
        }
        private void Die()
        {
            spineAnima.SetAnimation("Die", false);
        }
        public void Explose()
        {
            pushEffect.pushPoint = trans.position;

            fxExplose.Play();
            spineAnima.SetActive(false);
            affector.SetActive(true);
            SoundManager.PlaySound(sfx);
            Invoke("DisableGameObject", 2);
        }
        private void DisableGameObject()
        {
            gameObject.SetActive(false);
        }

        public void SetLayerOnParty(bool isAllyAttacker)
        {
            // The layer decides which side the hit area belongs to.
            affector.layer = isAllyAttacker ? CommonStaticFields.allyAttackerLayer : CommonStaticFields.enemyAttackerLayer;
        }

        public void OnTriggerEnter2D(Collider2D col)
        {
            ISkillAffectReceiver target;
            // Colliders not found in the shared dictionary are ignored.
            if (ColliderDictionary.skillAffectReceiver.TryGetValue(col, out target))
            {
                 skillSource.AffectOnTarget(target);
                target.GetPushed(pushEffect);
                target.GetKnocked(knockEffect);
            }
        }
    }
}

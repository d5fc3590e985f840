/*
 * A pooled falling projectile. SetMoveToDestination launches it in a straight line at speedBullet.
 * Once Update sees it below the destination height, it stops, swaps the visual for the damage
 * object and an explosion effect, and schedules DisableObject. While the damage object is active,
 * trigger contacts are forwarded to the owning skill.
 */
namespace Gameplay.Combat
{
    using Common.Pooling;
    using UnityEngine;

    public class Turret2Meteor : DirectionMoveVelocity, ISkillAffecter
    {
        [SerializeField]
        protected Transform meteorVisual;
        [SerializeField]
        private GameObject affacter;

        private Gameplay.ISkill skillSource;
        [SerializeField]
        private ObjectPoolItem exploseItem;

        public Turret2Meteor() { }

        public void SetMoveToDestination(Vector3 startPosition, Vector3 dest)
        {
            myTranform.position = startPosition;

            meteorVisual.gameObject.SetActive(true);
            gameObject.SetActive(true);

            enabled = true;

            var direction = dest - startPosition;
            // The visual is tilted 66° when moving right and -21° otherwise.
            meteorVisual.localEulerAngles = direction.x > 0 ? new Vector3(0, 0, 66) : new Vector3(0, 0, -21f);

            myRigid2D.velocity = direction.normalized * speedBullet;
            // The impact height is the destination's y, and the meteor must pass strictly below
            // it.
            groundHeight = dest.y;
        }

        protected override void Update()
        {
            if (myTranform.position.y < groundHeight)
            {
                // Disabling the component makes this landing branch run once per launch.
                enabled = false;
                myRigid2D.velocity = Vector2.zero;
                meteorVisual.gameObject.SetActive(false);
                affacter.SetActive(true);
                // DisableObject is invoked by name 0.5 s after landing, which is how long the
                // damage object stays up before that call.
                Invoke("DisableObject", 0.5f);

                var exploseFx = GetExploseFx();
                exploseFx.transform.position = myTranform.position;
                exploseFx.SetAnimationWithoutAnimState(true, "animation", false);
            }
        }

        public void SetAffacterStuff(Gameplay.ISkill affecter)
        {
            skillSource = affecter;
        }

        public void SetAffacterStuff(Gameplay.ISkill affecter, bool isAlly)
        {
            skillSource = affecter;

            SkillAffectSender.SetGameObjectLayerBaseOnParty(affacter, isAlly);
        }

        public void OnTriggerEnter2D(Collider2D col)
        {
            var receiver = ColliderDictionary.GetReceiver(col);

            if (receiver != null)
            {
                skillSource.AffectOnTarget(receiver);
            }
        }

        /// <summary>
        /// The skill is told first, then this meteor's damage object is hidden.
        /// </summary>
        public void OnFinishCausingDamage()
        {
            skillSource.OnFinishCausingDamage();
            affacter.SetActive(false);
        }

        private SpineEffectAnimationEventTrigger GetExploseFx()
        {
            return ObjectPooler.Instance.GetPooledObject(exploseItem).GetComponent<SpineEffectAnimationEventTrigger>();
        }

    }
}

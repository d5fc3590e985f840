/*
 * A pooled falling sword. SetMoveToDestination sends it in a straight line at speedBullet. Once
 * Update sees it below the destination height, it stops, hides the sword visual, enables its
 * damage object, spawns a pooled explosion there and schedules DisableObject. Trigger contacts are
 * forwarded to the owning skill, and OnFinishCausingDamage notifies the skill before hiding the
 * damage object.
 */
namespace Gameplay.Combat
{
    using Common.Pooling;
    using UnityEngine;

    public class Turret3Sword : DirectionMoveVelocity, ISkillAffecter
    {
        [SerializeField]
        protected Transform swordVisual;
        [SerializeField]
        private GameObject affacter;

        private Gameplay.ISkill skillSource;
        [SerializeField]
        private ObjectPoolItem exploseItem;

        public Turret3Sword() { }

        public void SetMoveToDestination(Vector3 startPosition, Vector3 dest)
        {
            myTranform.position = startPosition;

            swordVisual.gameObject.SetActive(true);
            gameObject.SetActive(true);

            enabled = true;

            var direction = dest - startPosition;
            myRigid2D.velocity = direction.normalized * speedBullet;
            // The impact height is the destination's y, and the sword must drop strictly below it.
            groundHeight = dest.y;
        }

        protected override void Update()
        {
            if (myTranform.position.y < groundHeight)
            {
                // Turning the component off keeps this landing branch to one run per drop.
                enabled = false;
                myRigid2D.velocity = Vector2.zero;
                swordVisual.gameObject.SetActive(false);
                affacter.SetActive(true);
                // DisableObject runs by name 1 s after landing, twice the meteor's delay.
                Invoke("DisableObject", 1f);

                var gameObj = GetExploseFx();
                if (gameObj != null)
                {
                    gameObj.transform.position = myTranform.position;
                    gameObj.SetActive(true);
                }
            }
        }

        public void SetAffacterStuff(Gameplay.ISkill affecter)
        {
            skillSource = affecter;
        }

        public void SetAffacterStuff(Gameplay.ISkill affecter, bool isAlly)
        {
            skillSource = affecter;

            // The damage object's layer follows the caster's side.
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

        public void OnFinishCausingDamage()
        {
            skillSource.OnFinishCausingDamage();
            affacter.SetActive(false);
        }

        private GameObject GetExploseFx()
        {
            return ObjectPooler.Instance.GetPooledObject(exploseItem);
        }
    }
}

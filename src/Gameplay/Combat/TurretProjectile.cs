/*
 * A pooled homing projectile for turret attacks. FireTarget places it and starts its lifetime.
 * LateUpdate moves it each frame toward a point 1.5 units above its target, and it impacts either
 * when it gets within rangeToHit or when the lifetime runs out. Impact hides it, reports the
 * position back to the owning TurretSkill and enables a pooled explosion.
 */
namespace Gameplay.Combat
{
    using Common.Pooling;
    using Gameplay.Combat.Projectile;
    using UnityEngine;

    public class TurretProjectile : MonoBehaviour
    {
        [SerializeField]
        protected float speed = 10;

        [SerializeField]
        protected float timeLife = 3;

        [SerializeField]
        protected Transform trans;

        protected TurretSkill turret;

        [SerializeField]
        protected float rangeToHit = 0.5f;

        [SerializeField] protected float countdown;
        private Vector3 destPosition;
        private Transform target;

        [SerializeField] private ObjectPoolItem explosionItem;

        public virtual void Init(TurretSkill turret, Transform parent, bool activeOnInit,
            float speed, float timeLife)
        {
            this.turret = turret;
            this.speed = speed;
            this.timeLife = timeLife;
            trans.SetParent(parent);
            // The active state is changed only when it differs from activeOnInit.
            if (gameObject.activeInHierarchy != activeOnInit)
            {
                gameObject.SetActive(activeOnInit);
            }
        }

        protected virtual void LateUpdate()
        {
            // Running out of lifetime counts as an impact, so the turret is notified even on a
            // miss.
            countdown -= Time.deltaTime;
            if (countdown < 0)
            {
                OnProjectileImpact();
                return;
            }

            // If target becomes null, the projectile keeps heading for the last recorded point.
            if (target != null)
            {
                destPosition = target.position + Vector3.up * 1.5f;
            }

            // The projectile moves at most speed × deltaTime per frame: 10 units/s at 0.02 s
            // frames is 0.2 units.
            trans.position = Vector3.MoveTowards(trans.position, destPosition, speed * Time.deltaTime);

            var distanceToTarget = destPosition - trans.position;

            // Distance is measured after moving, so a hit needs the gap to close below rangeToHit
            // (0.5 by default).
            if (distanceToTarget.magnitude < rangeToHit)
            {
                OnProjectileImpact();
            }
        }

        public virtual void FireTarget(Vector3 startPos, Transform target)
        {
            countdown = timeLife;
            trans.position = startPos;
            this.target = target;
            enabled = true;
            gameObject.SetActive(true);
        }

        public virtual void StopMoving()
        {
            enabled = false;
            gameObject.SetActive(false);
        }

        public virtual void OnProjectileOverTimelife()
        {
            OnProjectileImpact();
        }

        public virtual void OnProjectileImpact()
        {
            enabled = false;
            gameObject.SetActive(false);
            // turret must already have been set by Init. The reported position is where the
            // projectile stopped.
            turret.OnProjectTileImpacted(trans.position);

            var explosion = GetExplosion();
            if (explosion != null)
            {
                explosion.Enable(true, trans.position);
            }
        }

        private ExplosionProjectile GetExplosion()
        {
            var gameObject = ObjectPooler.Instance.GetPooledObject(explosionItem);
            if (gameObject != null)
            {
                return gameObject.GetComponent<ExplosionProjectile>();
            }

            return null;
        }
    }
}

/*
 * Moving projectile fired by a skill. Init binds the skill, sets speed and lifetime, and parents
 * the projectile. One of the Move methods then places it, shows its visual and tail parts,
 * activates it and gives it a constant Rigidbody2D velocity. Update counts the lifetime down; on
 * timeout or on entering a trigger the projectile stops and hides its tail. On a trigger hit the
 * collider is looked up in ColliderDictionary and handed to the skill, which applies its effect.
 */
using UnityEngine;

namespace Gameplay.Combat.Projectile
{
    public class Projectile : MonoBehaviour, IProjectile
    {
        [SerializeField] protected Transform trans;
        [SerializeField] protected Rigidbody2D rigid2D;
        [SerializeField] protected GameObject explosePrefab;

        [SerializeField] protected VisualProjectile visualProjectile;
        [SerializeField] protected TailProjectile tailProjectile;
        protected ExplosionProjectile explosionProjectile;

        protected Gameplay.ISkill skillSource;
        /// <summary>
        /// Remaining lifetime in seconds: each Move method resets it to timeLife, and Update
        /// subtracts the frame time.
        /// </summary>
        [SerializeField] protected float countdown;
        [SerializeField] protected float speed = 10f;
        [SerializeField] protected float timeLife = 3f;


        #region Setup
        public virtual void Init(Gameplay.ISkill skillSource, Transform parent, bool activeOnInit, float speed, float timeLife)
        {
            this.skillSource = skillSource;
            this.speed = speed;
            this.timeLife = timeLife;
            
            InitProjectileComponents();
            
            trans.SetParent(parent);
            if (gameObject.activeInHierarchy != activeOnInit) 
                gameObject.SetActive(activeOnInit);
        }
        #endregion

        protected virtual void Update()
        {
            countdown -= Time.deltaTime;

            if (countdown < 0)
            {
                OnProjectileOverTimelife();
                EnableVisualProjectile(false);
                gameObject.SetActive(false);
            }
        }

        #region Projectile Movement

        public virtual void MoveDirection(Vector3 startPos, int signDirection)
        {
            // The countdown is reset before activation, so a negative value left over from an
            // earlier flight does not end this flight on its first frame.
            countdown = timeLife;

            trans.position = startPos;
            
            EnableVisualProjectile(true);
            EnableTailProjectile(true);

            gameObject.SetActive(true);

            // signDirection scales the horizontal speed: with speed 10 and signDirection -1 the
            // velocity is (-10, 0), and the vertical velocity is zero.
            SetVelocity(new Vector2(signDirection * speed, 0f));
        }

        public virtual void MoveToPosition(Vector3 startPos, Vector3 destination, float rangeToHit)
        {
            countdown = timeLife;
            
            trans.position = startPos;
            
            EnableVisualProjectile(true);
            EnableTailProjectile(true);

            gameObject.SetActive(true);

            // The offset is normalized and then scaled: from (0, 0) towards (3, 4) at speed 10 the
            // velocity is (6, 8). The z part is dropped when the value becomes a Vector2.
            SetVelocity((destination - trans.position).normalized * speed);
        }

        public virtual void MoveToTarget(Vector3 startPos, Transform target, float rangeToHit)
        {
            countdown = timeLife;
            
            trans.position = startPos;
            
            EnableVisualProjectile(true);
            EnableTailProjectile(true);

            gameObject.SetActive(true);

            // The target's position is read once at launch, and this class does not steer the
            // velocity afterwards.
            SetVelocity((target.position - trans.position).normalized * speed);
        }

        public virtual void StopMoving()
        {
            rigid2D.velocity = Vector2.zero;
        }
        #endregion

        #region Take Damage to Target
        public virtual void OnProjectileOverTimelife()
        {
            StopMoving();

            EnableTailProjectile(false);
            EnableExplosionProjectile(true);
        }

        public virtual void OnProjectileImpact()
        {
            StopMoving();
            
            EnableTailProjectile(false);
            EnableExplosionProjectile(true);
        }

        protected virtual void OnTriggerEnter2D(Collider2D col)
        {
            // Any trigger contact stops the projectile first; the effect is applied only if the
            // collider maps to a receiver.
            OnProjectileImpact();
            AffectOnTarget(col);
        }
        #endregion
        public virtual void EnableVisualProjectile(bool isEnable)
        {
            if(visualProjectile != null) visualProjectile.Enable(isEnable);
        }
        public virtual void EnableTailProjectile(bool isEnable)
        {
            if (tailProjectile != null) tailProjectile.Enable(isEnable);
        }

        public virtual void EnableExplosionProjectile(bool isEnable)
        {
            if (explosionProjectile != null)
            {
            }
        }

        public virtual void SetVelocity(Vector2 velocity)
        {
            rigid2D.velocity = velocity;
        }

        public virtual void InitProjectileComponents()
        {
            if (visualProjectile != null) visualProjectile.Init();
            if (tailProjectile != null) tailProjectile.Init();
            if (explosionProjectile != null) explosionProjectile.Init();
        }
        public virtual void AffectOnTarget(Collider2D col)
        {
            var receiver = ColliderDictionary.GetReceiver(col);
            if(receiver == null) return;
            // skillSource is set by Init, so Init must run before a hit.
            skillSource.AffectOnTarget(receiver);

        }
    }
}

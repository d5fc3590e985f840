/*
 * A turret's basic attack that, once per cooldown period, picks an opposing hero or else an army
 * unit. If the target is within attackRange along x, it fires a burst of pooled homing
 * projectiles. Each projectile reports its impact back, which moves the shared damage sender to
 * that point and enables it. Receivers it reaches get the precomputed damage struct and a melee
 * hit effect.
 */
namespace Gameplay.Combat
{
    using Common;
    using Common.Pooling;
    using Gameplay.Combat.Projectile;
    using UnityEngine;

    public class Turret0NormalAttack : TurretSkill
    {
        /// <summary>
        /// Seconds accumulated since the last target check.
        /// </summary>
        [SerializeField] private float elapse;

        private Transform target;
        [SerializeField] private Transform firePosition;
        [SerializeField] private ObjectPoolItem projectileItem;
        [SerializeField] protected float countdown;
        [SerializeField] private SkillAffectSender affecter;
        [SerializeField] private SSkillDamages damage;

        [SerializeField]
        protected float speed = 10;

        [SerializeField]
        protected float timeLife = 3;

        [SerializeField]
        protected float rangeToHit = 1f;
        [SerializeField]
        private float affacterRadius = 4f;

        [SerializeField]
        private int numberOfProjectile = 1;

        [SerializeField]
        private float delayEachShot = 0.5f;

        private int currentShot;

        private const string fire = "Fire";

        public override void OnStartSkill()
        {
            base.OnStartSkill();

            // The sender's box width becomes affacterRadius (4 by default) while its height is
            // kept, so the splash spans that width around the impact.
            var affactBCollider = affecter.GetComponent<BoxCollider2D>();
            if (affactBCollider != null)
            {
                affactBCollider.size = new Vector2(affacterRadius, affactBCollider.size.y);
            }

            affecter.SetLayerOnParty(character.IsAlly);
            affecter.Init(this, null);
            // Damage is replaced by the struct the character's stat component builds from it, so
            // every later hit uses that result.
            damage = character.StatComponent.GetSkillDamageStruct(damage);
        }

        public override void OnUpdateSkill(float deltaTime)
        {
            if (!isReady)
            {
                return;
            }

            elapse += deltaTime;
            // The comparison is strict, and elapse resets to 0 whether or not a shot fired. With
            // cooldown 2 and 0.5 s frames, the check runs on the fifth frame at 2.5 s, then starts
            // over.
            if (elapse > cooldown)
            {
                FindTargetToAttack();
                if (target != null && IsTargetInAttackRange())
                {
                    StartFire();
                }

                elapse = 0;
            }
        }

        private bool IsTargetInAttackRange()
        {
            return CommonStaticFields.DistanceTranformX(character.Transform, target) <= attackRange;
        }

        private void FindTargetToAttack()
        {
            target = character.IsAlly ? enemyManager.GetTheNearstTargetableHero(character.Transform.position.x) :
                allyManager.GetTheNearstTargetableHero(character.Transform.position.x);

            // A missing or out-of-range hero falls back to an army unit, which may itself be out
            // of range; OnUpdateSkill checks the range again.
            if (target == null || !IsTargetInAttackRange())
            {
                target = character.IsAlly ? enemyManager.GetTheNearstTargetableArmy(character.Transform.position.x) :
                    allyManager.GetTheNearstTargetableArmy(character.Transform.position.x);
            }
        }

        private void StartFire()
        {
            currentShot = numberOfProjectile;
            // Fire runs at once and then every delayEachShot seconds: three projectiles at 0.5 s
            // leave at 0, 0.5 and 1.0 s.
            InvokeRepeating(fire, 0, delayEachShot);
        }

        private void Fire()
        {
            var projectile = GetTurretProjectile();
            if (projectile != null)
            {
                projectile.Init(this, null, false, speed, timeLife);
                projectile.FireTarget(firePosition.position, target);
            }

            currentShot--;

            // The repeat stops when the counter reaches zero after the last shot.
            if (currentShot == 0)
            {
                CancelInvoke(fire);
            }
        }

        public override void OnProjectTileImpacted(Vector3 position)
        {
            affecter.transform.position = position;
            affecter.SetActive(true);
        }

        public override void AffectOnTarget(ISkillAffectReceiver affectReceiver)
        {
            affectReceiver.GetDamaged(damage);
            affectReceiver.ShowMeleeHitFx();
        }

        public override void OnFinishCausingDamage()
        {
            affecter.SetActive(false);
        }

        private TurretProjectile GetTurretProjectile()
        {
            var gameObject = ObjectPooler.Instance.GetPooledObject(projectileItem);
            if (gameObject != null)
            {
                return gameObject.GetComponent<TurretProjectile>();
            }

            return null;
        }

    }
}

/*
 * Pooled meteor projectile. SetMoveToDestination places it, aims its velocity at the destination
 * and stores dest.y as the ground line. When Update sees the meteor cross that line,
 * RollingTheDeep starts horizontal rolling: a spinning visual, repeated damage pulses from
 * EnableImpacter, and ground flames. These run until rollingDuration passes, then the meteor stops
 * and is disabled. Trigger contacts are passed to skillSource.AffectOnTarget.
 */
namespace Gameplay.Combat
{
    using UnityEngine;
    using DG.Tweening;
    public class Turret4Meteor : DirectionMoveVelocity, ISkillAffecter
    {
        ISkill skillSource;

        [SerializeField]
        protected Transform meteorVisual;

        [SerializeField]
        protected ParticleSystem tailParticleSystem;

        [SerializeField]
        Common.Pooling.ObjectPoolItem groundFlameIemItem;

        [SerializeField]
        SShakeScreenEffect shakeEffect;

        [SerializeField]
        GameObject affacter;

        /// <summary>
        /// Sign of the roll, +1 rightward and -1 leftward; it also sets the flame offset and the
        /// spin direction.
        /// </summary>
        float rollingDirection = 1;

        float rollingDuration = 3;

        /// <summary>
        /// Damage pulses per second; 4 re-enables affacter every 0.25 seconds.
        /// </summary>
        int rollingDamagePerSec = 4;

        [SerializeField]
        float rollingSpeed = 5;

        /// <summary>
        /// Seconds of rolling so far, counted in whole pulse steps.
        /// </summary>
        float rollingElapse;

        Tweener tweener;

        public void SetMoveToDestination(ISkill affecter, bool isAlly, Vector3 startPosition, Vector3 dest, float rollingDirection, float rollingDuration, int rollingDamagePerSec)
        {
            skillSource = affecter;
            this.rollingDirection = rollingDirection;
            this.rollingDuration = rollingDuration;
            this.rollingDamagePerSec = rollingDamagePerSec;
            SkillAffectSender.SetGameObjectLayerBaseOnParty(affacter,isAlly);
            myTranform.position = startPosition;
            meteorVisual.localEulerAngles = Vector3.zero;
            gameObject.SetActive(true);
            tailParticleSystem.Play();
            enabled = true;
            // Normalizing makes the speed speedBullet however far the start is, so (12, -15) and
            // (4, -5) fly equally fast.
            var normalDirection = (dest - startPosition);
            myRigid2D.velocity = normalDirection.normalized * speedBullet;
            groundHeight = dest.y;
            rollingElapse = 0;
        }
        protected override void Update()
        {
            // Update only runs while the component is enabled, and RollingTheDeep disables it, so
            // landing is handled once per launch.
            if (myTranform.position.y < groundHeight)
            {
                affacter.SetActive(true);
                RollingTheDeep();
            }
        }
        void RollingTheDeep()
        {
            tailParticleSystem.Stop();
            enabled = false;
            myRigid2D.velocity = new Vector2(rollingDirection * rollingSpeed, 0);
            // The first pulse comes one interval after landing, for example 0.25 seconds at 4 per
            // second.
            InvokeRepeating(nameof(EnableImpacter), 1.0f / rollingDamagePerSec, 1.0f / rollingDamagePerSec);

            GameplayEffector.ShakeScreen(shakeEffect);
            // Killing a tween left from an earlier use of this pooled meteor stops two rotations
            // from stacking.
            if (tweener != null)
            {
                tweener.Kill();
            }
            // A half turn lasts rollingDuration / 2 and incremental loops keep adding to it, so a
            // 3-second duration turns 180 degrees every 1.5 seconds. A rightward roll uses -180,
            // which is clockwise.
            tweener = meteorVisual.DOLocalRotate(rollingDirection > 0 ? new Vector3(0, 0, -180) : new Vector3(0, 0, 180), rollingDuration / 2, RotateMode.Fast)
                .SetEase(Ease.Linear).SetLoops(-1, LoopType.Incremental);
            // Flames start at once and repeat every 0.5 seconds, one unit ahead in the rolling
            // direction.
            InvokeRepeating(nameof(GenerateGroundFlame), 0, 0.5f);
        }

        public void SetAffacterStuff(ISkill affecter)
        {
            skillSource = affecter;
        }
        public void SetAffacterStuff(ISkill affecter, bool isAlly)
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
        void EnableImpacter()
        {
            affacter.SetActive(true);
            // With 4 pulses per second and a 3-second duration, the 12th pulse reaches exactly
            // 3.0, which is not greater. The 13th pulse reaches 3.25 and stops the rolling.
            rollingElapse += 1.0f / rollingDamagePerSec;
            if (rollingElapse > rollingDuration)
            {
                CancelInvoke(nameof(EnableImpacter));
                CancelInvoke(nameof(GenerateGroundFlame));
                myRigid2D.velocity = Vector2.zero;
                if (tweener != null)
                {
                    tweener.Pause();
                }
                // After stopping, DisableObject runs half a second later.
                Invoke(nameof(DisableObject), 0.5f);
            }
        }

        public void OnFinishCausingDamage()
        {
            // Turret4Skill1 uses this callback to switch from explosion damage to rolling damage.
            // Hiding affacter lasts until the next pulse re-enables it.
            skillSource.OnFinishCausingDamage();
            affacter.SetActive(false);
        }
        void GenerateGroundFlame()
        {
            var flame = Common.Pooling.ObjectPooler.Instance.GetPooledObject(groundFlameIemItem);
            // If the pool returns nothing, that flame is skipped and the repeating call carries
            // on.
            if (flame != null)
            {
                flame.transform.position = myTranform.position + Vector3.right * rollingDirection;
                flame.SetActive(true);
            }
        }
    }
}

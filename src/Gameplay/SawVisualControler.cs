/*
 * Drives one thrown saw. InitSawConfig stores the hero transform, timing and speed. StartThrow
 * places the saw above the hero and sends it sideways toward a point maxPositionX away. Update
 * stops it at that point, counts down the stay time, then sends it back toward the hero. While the
 * saw is out, a repeating timer switches burnAffector on, and OnTriggerEnter2D only forwards hits
 * to the owning skill while that object is active. The saw hides once it is back within 0.5 units
 * of the hero on x, or when HideSaw is called; both paths turn the burn off, fire onSawDeactive,
 * cancel the timer and deactivate the object.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Gameplay
{
    /// <summary>
    /// dieu khien syvaza kiem chay
    /// </summary>
    public class SawVisualControler : MonoBehaviour, ISkillAffecter
    {
        [SerializeField]
        private Rigidbody2D rigidbody2D;
        [SerializeField]
        private GameObject burnAffector;
        [SerializeField]
        private UnityEvent onSawActivate = new UnityEvent();
        [SerializeField]
        private UnityEvent onSawDeactive = new UnityEvent();
        [SerializeField,Space(10)]
        private AudioSource soundLoop;

        private TimberSkill3_Chakrams skill;

        private Transform heroTransform;

        private float maxPositionX = 10;
        private float duration = 5;
        private float sawSpeed = 20;
        private float OffsetY = 5;

        private Vector3 targetPosition;
        private float currentDuration;

        /// <summary>
        /// Sign of the current leg: 1 while heading out, -1 once the stay time is spent and the saw
        /// heads back; Update only checks for the finished return when this is -1.
        /// </summary>
        private int direction = 1; // 1 = forward, -1 = backward

        private bool isUpdate;
        private bool isSawActive;
        /// <summary>
        /// Ticks per second; StartThrow uses 1 divided by this as the repeat interval, so it has to
        /// be above zero.
        /// </summary>
        private int damageCountPerSec;


        /// <summary>
        /// khoi tao config
        /// </summary>
        public void InitSawConfig(Transform heroTransform, TimberSkill3_Chakrams source, float startOffsetX, float OffsetY, float maxPositionX, float duration, float sawSpeed, bool isAlly, TimberSkill3_Chakrams skill, int damageCountPerSec)
        {
            this.heroTransform = heroTransform;
            this.maxPositionX = maxPositionX;
            this.duration = duration;
            this.OffsetY = OffsetY;
            this.sawSpeed = sawSpeed;
            this.skill = skill;
            this.damageCountPerSec = damageCountPerSec;
            // The burn object's layer decides which party it acts for.
            SetLayerOnParty(isAlly);
        }

        /// <summary>
        /// ap dung goc opac luc bay ra
        /// </summary>
        public void StartThrow(float heroDirection)
        {
            // Each throw waits the full duration at the far point.
            currentDuration = duration;
            transform.position = new Vector3(heroTransform.position.x, heroTransform.position.y + OffsetY, 0);
            // The target is at the same height as the start, offset along x by the facing; e.g.
            // hero at x=2, maxPositionX 10 and heroDirection -1 give a target x of -8.
            targetPosition = new Vector3(heroTransform.position.x + maxPositionX * heroDirection, heroTransform.position.y + OffsetY, 0);
            isUpdate = true;
            direction = 1;
            // The first burn activation comes after 1 second, then repeats every
            // 1/damageCountPerSec seconds; with 5 per second that is every 0.2 s.
            InvokeRepeating("DealDamage", 1, 1.0f/damageCountPerSec);
            gameObject.SetActive(true);
            // Velocity is set once here; Update does not steer again until the saw is within 0.5
            // of the target.
            MoveToTarget();

            if( soundLoop !=null )
                SoundManager.PlaySound(soundLoop);
        }

        /// <summary>
        /// tat syvaza kiem
        /// </summary>
        public void HideSaw()
        {
            isUpdate = false;
            isSawActive = false;
            burnAffector.SetActive(false);
            if (onSawDeactive != null)
                onSawDeactive.Invoke();
            // Stops the repeating DealDamage so a hidden saw leaves no pending timer.
            CancelInvoke("DealDamage");
            gameObject.SetActive(false);
        }

        /// <summary>
        /// lenh de di chuyen den target
        /// </summary>
        private void MoveToTarget()
        {
            // This local vector to the target hides the direction field. Only its normalised x
            // part is used and the y velocity is zeroed, so with matching heights the saw moves at
            // sawSpeed toward the target.
            var direction = (targetPosition - transform.position);
            rigidbody2D.velocity = new Vector2(direction.normalized.x * sawSpeed, 0);
        }

        /// <summary>
        /// gay sat thuong
        /// </summary>
        private void DealDamage()
        {
            // Only turns the burn object on; OnTriggerEnter2D checks that object before passing a
            // hit to the skill.
            burnAffector.SetActive(true);
        }

        /// <summary>
        /// Turns the burn off and lets the skill settle the damage counted so far.
        /// </summary>
        public void OnSawDeactive()
        {
            burnAffector.SetActive(false);
            skill.OnFinishCausingDamage();
        }
        /// <summary>
        /// update tra ve
        /// </summary>
        private void Update()
        {
            // Nothing moves or counts down before StartThrow or after the saw is hidden.
            if (!isUpdate)  return;

            // Return is only judged on the way back after the stay; it compares against the hero's
            // current x, so a hero who has moved is still reached.
            if (direction == -1 && currentDuration <= 0)
            {
                if (Mathf.Abs(transform.position.x - heroTransform.position.x) < 0.5f)
                {
                    isUpdate = false;
                    isSawActive = false;
                    burnAffector.SetActive(false);
                    if (onSawDeactive != null)
                        onSawDeactive.Invoke();
                    CancelInvoke("DealDamage");
                    gameObject.SetActive(false);
                }
            }

            // Arrival is measured on x only, with 0.5 units as the threshold for both the far
            // point and the return.
            var dist = Mathf.Abs(transform.position.x - targetPosition.x);

            if (dist < 0.5f)
            {
                rigidbody2D.velocity= new Vector2(0, 0);
                // The stay timer counts down in frame time; e.g. a duration of 5 keeps the saw
                // parked about 5 seconds.
                if (currentDuration > 0)
                    currentDuration -= Time.deltaTime;
                else
                {
                    if (direction != -1)
                        direction = -1;
                    // The return target is taken from the hero's position at this moment.
                    targetPosition = new Vector3(heroTransform.position.x, heroTransform.position.y + OffsetY, 0);
                    MoveToTarget();
                }
            }
        }


        /// <summary>
        /// thiet lap layer
        /// </summary>
        public void SetLayerOnParty(bool isAllyAttacker)
        {
            // Ally and enemy attacker layers keep the burn object on the caster's side.
            if (isAllyAttacker)
            {
                burnAffector.layer = CommonStaticFields.allyAttackerLayer;
                burnAffector.layer = CommonStaticFields.allyAttackerLayer;
            }
            else
            {
                burnAffector.layer = CommonStaticFields.enemyAttackerLayer;
                burnAffector.layer = CommonStaticFields.enemyAttackerLayer;
            }
        }

        public void SetAffacterStuff(ISkill affecter)
        {}

        /// <summary>
        /// gioi sra va cham su kien
        /// </summary>
        public void OnTriggerEnter2D(Collider2D col)
        {
            // Only colliders registered in ColliderDictionary.skillAffectReceiver count; others
            // are ignored.
            ISkillAffectReceiver tmpCol;
            if (ColliderDictionary.skillAffectReceiver.TryGetValue(col, out tmpCol))
            {
                // Contacts while the burn object is off, such as during the first second, deal
                // nothing.
                if (burnAffector.activeSelf)
                {
                    skill.AffectOnTarget(tmpCol);
                }
            }
        }
    }
}

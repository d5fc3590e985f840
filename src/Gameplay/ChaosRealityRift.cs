/*
 * Throws a hook forward. A non-hero it touches takes damage at once, while a hero within
 * horizontalRange is marked to be pulled. The pull point is the midpoint between caster and hook
 * on x, where a black-hole effect plays. When the cast finishes, the marked hero is damaged and
 * pulled, a flash plays at the caster's old spot, and the caster teleports to the same midpoint.
 * The hook and effects sit outside the caster's hierarchy until death.
 */
using UnityEngine;

namespace Gameplay
{
    public class ChaosRealityRift : HeroSkillDamage
    {
        #region variables
        [SerializeField] private HorizontalMoveVelocity hook;
        [SerializeField] private ParticleSystem blackHoleFx, flashFx;
        private ISkillAffectReceiver pullEnemy;
        private float pulledXPosition;

        [Header("Sound Effect")]
        [SerializeField] private AudioSource audio_Target;
        [SerializeField] private AudioSource[] audio_Cast;
        private int audio_Cast_Index;

        [Space(10)]
        private float speed = 50f;
        [SerializeField] private float timeLife = 0.5f;
        [SerializeField] private SPullEffect pulledEffect;
        #endregion

        #region Public properties
        public int Audio_Cast_Index
        {
            get
            {
                audio_Cast_Index = (audio_Cast_Index + 1) % audio_Cast.Length;
                return audio_Cast_Index;
            }
        }
        #endregion

        protected override void Start()
        {
            base.Start();
            hook.SetParent(null);

            //Init fx objects
            blackHoleFx.transform.SetParent(null);
            flashFx.transform.SetParent(null);
        }

        #region HandleCastingSkill
        public override void OnTriggerSkill()
        {
            if (!IsAvailable())
                return;

            if (controller.isAutoMode)
                FlipRotationOnCast();

            //Set Skill to casting
            controller.ToCastingState(this);

            //Always init default for the new case
            pullEnemy = null;

            //Handle Animation
            SetAnimation();
            StartCooldown();
        }
        #endregion

        /// <summary>
        /// For a hero, the hook's x is compared with the caster's, and nothing happens if the gap
        /// exceeds horizontalRange. Otherwise the pull point is set halfway. Example: caster at
        /// x=0, hook at x=6, range 8 gives a gap of 6 and a pull point at x=3; a hook at x=-6 gives
        /// x=-3. The hook is deactivated after the first accepted hero, and that hero's damage
        /// waits until OnFinishCastingSkill.
        /// </summary>
        public override void AffectOnTarget(ISkillAffectReceiver affectReceiver)
        {
            if (affectReceiver.CharacterType == ECharacterType.Hero)
            {
                pulledXPosition = hook.position.x;

                //Find the middle point
                var currentPosition = trans.position.x;
                float temp = Mathf.Abs(currentPosition - pulledXPosition);

                if(temp > horizontalRange)
                {
                    return;
                }

                pullEnemy = affectReceiver;

                pulledXPosition = pulledXPosition >= currentPosition ? 
                    currentPosition + temp / 2f : 
                    currentPosition - temp / 2f;

                // Only x is set; y is 0.
                pulledEffect.desPosition = new Vector2(pulledXPosition, 0);
                hook.SetActive(false);

                //Handle black hoke fx
                blackHoleFx.transform.position = new Vector3(pulledXPosition, blackHoleFx.transform.position.y, 0);
                blackHoleFx.Play();

                //Play Sound
                SoundManager.PlaySound(audio_Cast[Audio_Cast_Index]);
            }
            else
            {
                affectReceiver.GetDamaged(skillDamages);
                affectReceiver.ShowMeleeHitFx();
            }
        }
        /// <summary>
        /// Damage, pull, flash and teleport happen only if a hero was marked during this cast; the
        /// base finish always runs afterwards.
        /// </summary>
        public override void OnFinishCastingSkill()
        {
            if(pullEnemy != null)
            {
                pullEnemy.GetDamaged(skillDamages);
                pullEnemy.GetPulled(pulledEffect);
                pullEnemy.ShowMeleeHitFx();

                //Handle FX and avoid on CRITICAL case, just activate when it can pulled
                flashFx.transform.position = new Vector3(trans.position.x, flashFx.transform.position.y, 0f);
                flashFx.Play();

                //Force teleport on any case
                trans.position = new Vector3(pulledXPosition, trans.position.y, trans.position.z);
            }

            //Out of affect
            base.OnFinishCastingSkill();
        }
        /// <summary>
        /// Converts collected caused damage to lifesteal once, then clears it.
        /// </summary>
        public override void OnFinishCausingDamage()
        {
            if(totalCausedDamage > 0)
            {
                statManager.StealLifeOnCausedDamage(totalCausedDamage);
                totalCausedDamage = 0;
            }
        }

        public override void ActivateTheFirstAffecter()
        {
            // Uses the raw localScale.x as direction, with the fixed speed and timeLife.
            hook.SetMoveFromPosition(trans.position, trans.localScale.x, speed, timeLife);
            SoundManager.PlaySound(audio_Target);
        }

        #region Behaviours
        protected override void HandleOnCharacterDie()
        {
            base.HandleOnCharacterDie();
            hook.SetParent(this.transform);

            //Fx root
            blackHoleFx.transform.SetParent(this.transform);
            flashFx.transform.SetParent(this.transform);
        }
        #endregion
    }
}

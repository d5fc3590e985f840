/*
 * Casts a row of bolt visuals that march forward from the caster. A separate horizontal mover
 * carries the actual hits, and each hit deals damage and applies a stun whose duration comes from
 * the skill level. The visual bolts come from a pool built once at init. Both the pool and the
 * mover are detached from the caster and reattached on death. Casting shows a dark-screen effect
 * and starts the cooldown immediately. ActivateTheFirstAffecter launches the visuals, the screen
 * shake and the mover together.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Gameplay
{
    public class ChaosBolt : HeroSkillDamage
    {
        #region Fields
        [Space(20)]
        [Header("Skill Database")]
        [SerializeField] private SingleValueConfig stunData;
        [SerializeField] private HorizontalMoveVelocity damageAffecter;

        [Header("Effect Visual")]
        [SerializeField] private SpineEffectAnimationEventTrigger fxBoltPrefab;
        [SerializeField] private List<SpineEffectAnimationEventTrigger> poolFxBolt;

        [Header("Sound Effect")]
        [SerializeField] private AudioSource[] audio_Bolt;
        private int audio_Bolt_Index;

        [Space(20)]
        [SerializeField] private SBadEffect stunEffect;
        [SerializeField] private float fireSpeed = 3f;
        [SerializeField] private float fireTimeLife = 1f;
        [SerializeField] private int sizeOfPool = 6;
        [SerializeField] private int numberOfHit = 5;
        [SerializeField] private float delayHit = 0.2f;
        [SerializeField] private float offsetBolt = 2f;
        [SerializeField] private SDarkScreenEffect darkEffect;
        #endregion

        #region Public properties
        /// <summary>
        /// Advances before returning, so sounds cycle starting at index 1; with three clips the
        /// order is 1, 2, 0, 1.
        /// </summary>
        public int Audio_Bolt_Index
        {
            get
            {
                audio_Bolt_Index = (audio_Bolt_Index + 1) % audio_Bolt.Length;
                return audio_Bolt_Index;
            }
        }
        #endregion

        protected override void InitSkill()
        {
            base.InitSkill();
            // Detaches the moving hitbox from the caster's hierarchy; HandleOnCharacterDie
            // reattaches it.
            damageAffecter.SetParent(null);

            InitPool();
        }
        /// <summary>
        /// Instantiates sizeOfPool bolt effects and appends them to poolFxBolt. The coroutine later
        /// reads indices 0 to sizeOfPool-1, so the list needs at least that many entries.
        /// </summary>
        private void InitPool()
        {
            SpineEffectAnimationEventTrigger newSpineAnimEvent;
            for (int i = 0; i < sizeOfPool; i++)
            {
                newSpineAnimEvent = Instantiate(fxBoltPrefab);
                newSpineAnimEvent.Init(null, false);
                poolFxBolt.Add(newSpineAnimEvent);
            }
        }

        #region Handle SkillSetup
        public override void GetSkillStatsOnLevel(int level)
        {
            base.GetSkillStatsOnLevel(level);
            stunEffect.duration = stunData.GetIndexValue(level);
        }
        #endregion

        #region HandleCasting//CausingDamage
        public override void OnTriggerSkill()
        {
            if (!IsAvailable())
                return;

            if (controller.isAutoMode)
                FlipRotationOnCast();

            //Set Skill to casting
            controller.ToCastingState(this);
            GameplayEffector.ShowDarkScreenEffect(darkEffect);
            // Cooldown starts at cast, not when the bolts land.
            StartCooldown();

            //Change Animation state
            SetAnimation();
        }
        public override void AffectOnTarget(ISkillAffectReceiver affectReceiver)
        {
            affectReceiver.GetDamaged(skillDamages);
            affectReceiver.GetBadEffect(stunEffect);
        }
        #endregion

        public override void ActivateTheFirstAffecter()
        {
            StartCoroutine(DoChaosBoltFlameCoroutine());

            ShakeOnHit();
            MakeDamage();
        }
        /// <summary>
        /// Places one pooled bolt per step at caster x + sign * offsetBolt * i, waiting delayHit
        /// between them. Example: caster at x=10 facing left, offsetBolt 2, six bolts land at x=10,
        /// 8, 6, 4, 2, 0. The last one appears after five delays, which is 1 second at 0.2. Only
        /// the sign of localScale is used here.
        /// </summary>
        private IEnumerator DoChaosBoltFlameCoroutine()
        {
            var signX = Mathf.Sign(trans.localScale.x);
            var delay = new WaitForSeconds(delayHit);
            SpineEffectAnimationEventTrigger newSpineAnimEvent;

            for (int i = 0; i < sizeOfPool; i++)
            {
                //Reset position
                newSpineAnimEvent = poolFxBolt[i];
                newSpineAnimEvent.position = new Vector3(trans.position.x + signX * offsetBolt * i, trans.position.y, trans.position.z);

                //Make animation
                newSpineAnimEvent.SetAnimation(true, "animation", false);

                //Play Sound
                SoundManager.PlaySound(audio_Bolt[Audio_Bolt_Index]);

                //Hold for handle FX
                yield return delay;
            }
        }
        private void MakeDamage()
        {
            // The mover starts at the caster's position and takes the raw localScale.x as its
            // direction, travelling at fireSpeed for fireTimeLife seconds.
            damageAffecter.SetMoveFromPosition(trans.position, trans.localScale.x, fireSpeed, fireTimeLife);
        }

        #region Behaviours
        /// <summary>
        /// Pooled bolts and the mover were detached at init, so they are pulled back under this
        /// object when the hero dies.
        /// </summary>
        protected override void HandleOnCharacterDie()
        {
            base.HandleOnCharacterDie();

            foreach (var item in poolFxBolt)
            {
                item.SetParent(this.transform);
            }
            damageAffecter.SetParent(this.transform);
        }
        #endregion
    }
}

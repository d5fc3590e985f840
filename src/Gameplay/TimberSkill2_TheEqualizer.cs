/*
 * Skill that drops a line of falling fire arrows ahead of the hero and stuns whatever they hit.
 * OnTriggerSkill enters the casting state, plays the animation and starts the cooldown.
 * ActivateTheFirstAffecter starts a coroutine that drops pooled arrows one at a time, spaced
 * deltaX apart in the facing direction. OnArrowHitTheGround places the next hit effect in order
 * and plays the next hit sound in rotation. The arrow and effect pools are detached from the hero
 * at init and put back under it on death.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Gameplay
{
    public class TimberSkill2_TheEqualizer : HeroSkillDamage
    {
        [Header("Skill Database")]
        [Space(20)]
        [SerializeField]
        private SingleValueConfig stunEffectData;

        [Space(20)]
        [SerializeField]
        private SBadEffect stunEffect = new SBadEffect();
        [Header("Effect Visual")]
        [SerializeField]
        private float offset = 5;
        [SerializeField]

        private float fallSpeed = 30;
        [SerializeField]
        private float heightFall = 15;
        [SerializeField]
        private float groundY = 2;
        [SerializeField]
        private float deltaX = 1.4f; 
        [SerializeField]
        private float delayTimeBeforeFall =0.1f; 
        [SerializeField]
        private float delayTimeBetweenFall = 0.1f; 
        [SerializeField]
        private float numberOfArrow =  10;
        [SerializeField]
        private FireArrowFalling[] arrowPool =  new FireArrowFalling[10];
        [SerializeField]
        private Transform[] fxHitAffactorPool = new Transform[10]; 
 
        [SerializeField]
        private AudioSource[] asSoundHitFx;

        private Vector3 startPositionFall;
        private int hitIndex;
        private int soundHitFxIndex;

        public int SoundHitFxIndex
        {
            get
            {
                // The index advances before it is returned, so reads cycle 1, 2, ..., Length-1, 0;
                // with 3 clips they go 1, 2, 0, 1. Each read moves the index, so read it once per
                // sound.
                soundHitFxIndex = (soundHitFxIndex + 1) % asSoundHitFx.Length;
                return soundHitFxIndex;
            }
        }

        protected override void InitSkill()
        {
            base.InitSkill();
            for (int i = 0; i < arrowPool.Length; i++)
            {
                // Unparenting keeps arrows and effects in world space, separate from the hero's
                // later movement and scale.
                arrowPool[i].SetParent(null);

            }
            for (int i = 0; i < fxHitAffactorPool.Length; i++)
            {
                 fxHitAffactorPool[i].SetParent(null);

            }
        }


        public override void GetSkillStatsOnLevel(int level)
        {
            base.GetSkillStatsOnLevel(level);
            stunEffect.effectType = EffectType.Stun;
            // The stun duration is the per-level value.
            stunEffect.duration = stunEffectData.GetIndexValue(level);
        }

        public override void AffectOnTarget(ISkillAffectReceiver affectReceiver)
        {
            base.AffectOnTarget(affectReceiver);
            // Base damage is applied first, then the stun.
            affectReceiver.GetBadEffect(stunEffect);
        }

        public override void OnTriggerSkill()
        {
            if (!IsAvailable())
                return;

            if (controller.isAutoMode)
                FlipRotationOnCast();
            controller.ToCastingState(this);
            SetAnimation();
            StartCooldown();
        }
        public override void ActivateTheFirstAffecter()
        {
            SoundManager.PlaySound(mainSoundFx);
            StartCoroutine(DoFallTheFireArrowCoroutine());
        }

        private IEnumerator DoFallTheFireArrowCoroutine()
        {

            hitIndex = 0;
            // The step takes its sign from the hero's x scale, so arrows march the way the hero
            // faces; e.g. deltaX 1.4 with scale -1 gives -1.4 per arrow.
            float stepX = Mathf.Abs(deltaX) * trans.localScale.x;
            // Arrows start at world height heightFall, not at a height relative to the hero.
            startPositionFall = new Vector3(trans.position.x, heightFall, 0);

            yield return CommonStaticFields.WaitForSeconds(delayTimeBeforeFall);
            for (int i = 0; i < numberOfArrow; i++)
            {
                // Arrow i starts i steps from the hero and falls to the hero's current y. With 10
                // arrows and a step of 1.4, the last one lands 12.6 units ahead. numberOfArrow
                // must not exceed arrowPool.Length.
                arrowPool[i].DoFallTheArrow(startPositionFall + stepX * Vector3.right * i, trans.position.y, fallSpeed);
                yield return CommonStaticFields.WaitForSeconds(delayTimeBetweenFall);
            }

        }
        public void OnArrowHitTheGround()
        {
            // hitIndex counts landings and is reset at the start of each volley, so the i-th
            // landing uses effect i at the x of arrow i.
            fxHitAffactorPool[hitIndex].position = new Vector3(arrowPool[hitIndex].X, trans.position.y, 0);
            fxHitAffactorPool[hitIndex].gameObject.SetActive(true);
            hitIndex++;
            SoundManager.PlaySound(asSoundHitFx[SoundHitFxIndex]);
        }


        protected override void HandleOnCharacterDie()
        {
            base.HandleOnCharacterDie();
            for (int i = 0; i < arrowPool.Length; i++)
            {
                // On death the pools are put back under the hero.
                arrowPool[i].SetParent(transform);

            }
            for (int i = 0; i < fxHitAffactorPool.Length; i++)
            {
                fxHitAffactorPool[i].SetParent(transform);

            }
        }
    }
}

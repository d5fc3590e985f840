/*
 * Drains one enemy through a beam. The cast marks the first non-creep it hits as the target; when
 * the hit phase ends, a coroutine ticks affectPerSec times a second, damaging and slowing the
 * target and healing the hero. Starting the beam dispatches OnDPDamageOnOpponentEvent. While the
 * coroutine runs, Update keeps the beam's ends on the hero and the target. The drain stops when
 * its time is used up, the target leaves range or is gone, or the hero dies, and stopping also
 * ends the loop sound, the effects and the line scroll.
 */
namespace Gameplay {
    using System.Collections;
    using UnityEngine;
    using Common.Utilities;
    using GameConfigs;
    using DG.Tweening;
    using GameEvent;
    using Common;

    public class DPBloodAbsorb : HeroSkillDamage{

        //config data
        [SerializeField]
        private SingleValueConfig durationData;
        [SerializeField]
        private SingleValueConfig healData;
        [SerializeField]
        private SingleValueConfig slowEffectData;

        [SerializeField]
        private SStatEffect healingEffect = new SStatEffect();
        [SerializeField]
        private SStatEffect slowEffect = new SStatEffect();

        [SerializeField]
        private int affectPerSec = 2;

        private ISkillAffectReceiver target;
        private IEnumerator bloodAbsorbCoroutine;

        [SerializeField]
        private ParticleSystem point1Fx;
        [SerializeField]
        private ParticleSystem point2Fx;
        [SerializeField]
        private float lineSpeed = 1f;
        [SerializeField]
        private LineRenderer lineRenderer;
        private Tweener tweenLine;

        private float duration;

        [SerializeField]
        private AudioSource asLoop;

        protected override void Start()
        {
            base.Start();

            // Detached so the target-end effect can be placed freely every frame.
            point2Fx.transform.SetParent(null);
            lineRenderer.sortingLayerName = "Gameplay";
            lineRenderer.sortingOrder = 409;
        }

        public override void GetSkillStatsOnLevel(int level)
        {
            base.GetSkillStatsOnLevel(level);
            // Level values are split into per-tick parts: a heal of 10 at 2 ticks a second gives 5
            // per tick. The slow lasts 0.7 s, longer than the 0.5 s tick, so it does not lapse
            // between ticks.
            healingEffect.value = healData.GetIndexValue(level) / affectPerSec;
            slowEffect.value = slowEffectData.GetIndexValue(level);
            slowEffect.duration = (1f / affectPerSec + 0.2f);
            duration = durationData.GetIndexValue(level);
        }

        protected override void InitStructDamages()
        {
            skillDamages.characterSource = components.HeroStatsManager;
            skillDamages.skillSource = this;
            // Damage per tick is also the level value divided by the tick rate.
            skillDamages.value = damageData.GetIndexValue(skillLevel) / affectPerSec;
            cooldown = statManager.GetCooldownRedutionStat(cooldown);
        }

        /// <summary>
        /// Empty: stat changes do not update the tick damage here.
        /// </summary>
        protected override void HandleOnStatsChanged(ECharacterStat statType)
        {
        }

        public override void Update()
        {
            if(bloodAbsorbCoroutine != null && target != null)
            {
                point2Fx.transform.position = target.Trans.position + Vector3.up * 2;
                lineRenderer.SetPosition(0, point1Fx.transform.position);
                lineRenderer.SetPosition(1, point2Fx.transform.position);
            }
        }

        public override void OnTriggerSkill()
        {
            if (!IsAvailable())
                return;

            if(controller.isAutoMode) FlipRotationOnCast();

            controller.ToCastingState(this);
            StartCooldown();
            SetAnimation();

            // Clears the old target only when no drain is running, so a recast during a drain
            // keeps the current target, and AbsorbTarget returns early while the drain runs.
            if (bloodAbsorbCoroutine == null)
                target = null;
       }

        public override void AffectOnTarget(ISkillAffectReceiver affectReceiver)
        {
            // Keeps the first non-creep that is hit; later hits are ignored until the target is
            // cleared.
            if(target == null && affectReceiver.CharacterType != ECharacterType.Creep)
                target = affectReceiver;
        }

        public override void ActivateTheFirstAffecter()
        {
            base.ActivateTheFirstAffecter();
            PlayMainSfxSound();
        }

        public override void OnFinishCausingDamage()
        {
            // Starts the drain if a target was found, then ends the hit phase either way.
            AbsorbTarget();
            DeactivateTheFirstAffecter();
        }

        void AbsorbTarget()
        {
            if (bloodAbsorbCoroutine != null || target == null)
                return;

            point1Fx.Play();
            point2Fx.Play();
            lineRenderer.gameObject.SetActive(true);
            // Resets the texture offset, then tweens it in endless incremental loops, so the beam
            // texture scrolls 5 units every lineSpeed seconds.
            lineRenderer.material.mainTextureOffset = Vector2.right;
            tweenLine = lineRenderer.material.DOOffset(Vector2.right * 5f, lineSpeed).SetLoops(-1, LoopType.Incremental);

            EventDispatcherPortal.Dispatch(new OnDPDamageOnOpponentEvent());

            bloodAbsorbCoroutine = DoAbsorbingTargetCoroutine();
            StartCoroutine(bloodAbsorbCoroutine);
        }

        void StopAbsorbingTarget()
        {
            // Nulling the reference stops Update from moving the beam and lets a new drain start.
            if (bloodAbsorbCoroutine != null)
            {
                StopCoroutine(bloodAbsorbCoroutine);
                bloodAbsorbCoroutine = null;
            }

            SoundManager.StopSound(asLoop);

            point1Fx.Stop();
            point2Fx.Stop();
            lineRenderer.gameObject.SetActive(false);
            tweenLine.Kill(false);
        }

        IEnumerator DoAbsorbingTargetCoroutine()
        {
            SoundManager.PlaySound(asLoop);

            float delayTime = 1f / affectPerSec;
            float time = duration;

            // The range check runs before every tick, against horizontalRange minus one unit.
            while (Mathf.Abs(target.Trans.position.x - trans.position.x) < horizontalRange - 1f)
            {
                target.GetDamaged(skillDamages);
                target.GetDebuffs(slowEffect);
                statManager.GetBuffs(healingEffect);

                yield return CommonStaticFields.WaitForSeconds(delayTime);

                // Time is counted in whole ticks: a duration of 3 at 2 ticks a second gives ticks
                // at 0, 0.5, up to 2.5, and after the sixth wait time reaches 0 and the loop ends.
                time -= delayTime;
                if (target == null || target.Trans == null || time <= 0f)
                {
                    break;
                }
            }

            // Reached on every normal exit from the loop, so the effects and the coroutine
            // reference are cleared.
            StopAbsorbingTarget();
        }

        protected override void HandleOnCharacterDie()
        {
            base.HandleOnCharacterDie();
            StopAbsorbingTarget();
            point2Fx.transform.SetParent(this.transform);
        }
        
    }
}

/*
 * Skill that throws a list of saws one after another in the hero's facing direction. Each saw
 * deals true damage in ticks and slows its targets. InitSkill detaches the saws and configures
 * them with this skill as owner, and ThrowSaw starts them timeDelayBetweenThrow apart. Saws call
 * AffectOnTarget on hits and OnFinishCausingDamage when they switch off; the latter turns the
 * accumulated damage into life steal. OnSawComback runs ActivateAllAffecters only once no saw
 * object is still active.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Gameplay
{
	public class TimberSkill3_Chakrams : HeroSkillDamage
	{
        [Header("Skill Database")]
        [Space(20)]
        [SerializeField]
        private PairValueConfig slowEffectData;
        [Header("Effect Visual")]
        [SerializeField]
        private float startOffsetX = 5;

        [SerializeField]
        private float OffsetY = 5;

        [SerializeField]
        private float maxPositionX = 10;

        [SerializeField]
        private float duration = 5;

        [SerializeField]
        private int numberSaw = 3;

        [SerializeField]
        private float step = 2;  // this is different in step per created saw
        [SerializeField]
        private float sawSpeed = 20;

        [SerializeField]
        private float timeDelayBetweenThrow = 0.3f;

        [SerializeField]
        private List<SawVisualControler> saws;

        [SerializeField]
        private int damageCountPerSec = 5;
        private bool isActiveSawReturn;

        private IEnumerator         throwSawIEnumerator;
        [SerializeField]
        private SStatEffect slowEffect = new SStatEffect();
        private float               currentDirection = 1;


        public override void GetSkillStatsOnLevel(int level)
        {
            base.GetSkillStatsOnLevel(level);
            slowEffect.stat = ECharacterStat.MoveSpeed;
            slowEffect.valueType = ValueType.Rate;
            slowEffect.value = slowEffectData.GetValueAndDurationStats(level).value;
            slowEffect.duration = slowEffectData.GetValueAndDurationStats(level).duration;
            // True damage type.
            skillDamages.type = DamagesType.TrueDamage;

            // Per-tick damage is the level's damage split across damageCountPerSec ticks; e.g. 100
            // damage at 5 ticks per second gives 20 per tick.
            skillDamages.value = damageData.GetIndexValue(skillLevel)/damageCountPerSec;
            
        }
        protected override void InitSkill()
        {
            base.InitSkill();

            for (int i = 0; i < saws.Count; i++)
            {
                saws[i].transform.SetParent(null);
                // The same value goes in as the start offset and as maxPositionX, so earlier saws
                // fly farther; e.g. 3 saws with start 5 and step 2 travel 9, 7 and 5 units.
                saws[i].InitSawConfig(trans, this, startOffsetX + (saws.Count - i - 1) * step, OffsetY,
                    startOffsetX + (saws.Count - i - 1) * step, duration, sawSpeed, controller.isAlly, this, damageCountPerSec);
            }
        }

        /// <summary>
        /// Sets the damage sources and cooldown reduction only; the damage value itself is set in
        /// GetSkillStatsOnLevel.
        /// </summary>
        protected override void InitStructDamages()
        {
            skillDamages.characterSource = components.HeroStatsManager;
            skillDamages.skillSource = this;
            cooldown = statManager.GetCooldownRedutionStat(cooldown);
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
            // A throw sequence still running is stopped, so two sequences never interleave.
            if (throwSawIEnumerator != null)
                StopCoroutine(throwSawIEnumerator);
            throwSawIEnumerator = ThrowSaw();
            StartCoroutine(throwSawIEnumerator);

            PlayMainSfxSound();
        }

        public override void OnFinishCausingDamage()
        {
            // Life steal is applied per batch and the total is reset, so later calls with no new
            // damage do nothing.
            if (totalCausedDamage > 0)
            {
                statManager.StealLifeOnCausedDamage(totalCausedDamage);
                totalCausedDamage = 0;
            }
        }

        public override void AffectOnTarget(ISkillAffectReceiver affectReceiver)
        { 
            base.AffectOnTarget(affectReceiver);
            affectReceiver.GetDebuffs(slowEffect);
        }

        private IEnumerator ThrowSaw()
        {
            // Facing is read once per cast; saws thrown later in the same cast keep it even if the
            // hero turns.
            currentDirection = trans.localScale.x;

            // List order is throw order, and the first saw has the longest range.
            foreach (var saw in saws)
            {
                saw.StartThrow(currentDirection);

                yield return CommonStaticFields.WaitForSeconds(timeDelayBetweenThrow);
            }

            yield break;
        }

        public void OnSawComback()
        {
            var isCombackDone = true;

            // Any saw still active means the cast is not over.
            foreach (var item in saws)
            {
                if (item.gameObject.activeSelf)
                {
                    isCombackDone = false;
                    break;
                }
            }

            if (isCombackDone)
                ActivateAllAffecters();
        }

        protected override void HandleOnCharacterDie()
        {
            // On death every saw is reparented and hidden, which also cancels its damage timer.
            for (int i = 0; i < saws.Count; i++)
            {
                saws[i].transform.SetParent(transform);
                saws[i].HideSaw();
            }
        }
    }
}

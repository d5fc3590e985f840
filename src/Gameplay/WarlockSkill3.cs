/*
 * An area that, once its first affecter has run, ticks once per second for a level-based number of
 * ticks. On each tick it heals receivers on the caster's side and damages and poisons the others.
 * Spine event "1" clears the previous receiver list, plays the effect and activates the affecter.
 * AffectOnTarget only records receivers, and OnFinishCausingDamage starts the ticking coroutine
 * over that list. The affecter layer is set to the world layer regardless of side, so both sides
 * can be collected. Death stops the ticking.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Gameplay
{
    public class WarlockSkill3 : HeroSkillDamage
    {
        [SerializeField] private SingleValueConfig durationData;
        [SerializeField] private SingleValueConfig bleedDamageData;
        [SerializeField] private SingleValueConfig healingData;

        [SerializeField]
        [Tooltip("So lan nhay sat thuong doc")]
        [Space(20)]
        [Header("Bleed Damage Logic")]
        private int bleedTime = 5;
        private List<SBleedReceiver> bleedReceiver = new List<SBleedReceiver>();

        [SerializeField] private SSkillDamages bleedDamages = new SSkillDamages();

        [SerializeField] private SStatEffect healingBuffed = new SStatEffect();
        [SerializeField] private SBadEffect poisonEffect = new SBadEffect();

        [SerializeField] private int numberOfAffectTime = 5;
        private IEnumerator affectCoroutine;
        private IEnumerator bleedCoutine;
        private List<ISkillAffectReceiver> affectReceivers = new List<ISkillAffectReceiver>();

        [SerializeField] private SpineEffectAnimationEventTrigger fx_Skill3;

        protected override void Start()
        {
            base.Start();
            fx_Skill3.Init(false);
        }

        public override void SetAffacterLayer(bool isAlly)
        {
            // The isAlly argument is ignored; the world layer lets the sender reach allies as well
            // as enemies, which AffectAllReceivers then splits.
            affectSenders[0].SetLayerAsWorldAffecter();
        }

        public override void GetSkillStatsOnLevel(int level)
        {
            base.GetSkillStatsOnLevel(level);
            healingBuffed.value = healingData.GetIndexValue(level);
            // The config value is truncated to whole ticks, so 3.7 gives 3 ticks, one per second.
            numberOfAffectTime = (int)durationData.GetIndexValue(level);
            bleedDamages.value = bleedDamageData.GetIndexValue(level);
            // The poison duration is fixed at 2 and does not depend on the level.
            poisonEffect.duration = 2;
        }

        protected override void InitStructDamages()
        {
            // The base is not called. The damage struct used for the ticks gets its sources here,
            // while its value comes from GetSkillStatsOnLevel.
            bleedDamages.characterSource = statManager;
            bleedDamages.skillSource = this;

            cooldown = statManager.GetCooldownRedutionStat(cooldown);
        }

        public override void OnTriggerSkill()
        {
            if (!IsAvailable()) return;
            FlipRotationOnCast();
            controller.ToCastingState(this);

            StartCooldown();
            SetAnimation();
        }

        public override void AffectOnTarget(ISkillAffectReceiver affectReceiver)
        {
            // Receivers are only stored here; nothing is applied until the coroutine ticks. The
            // same receiver reported twice is added twice and is then affected twice per tick.
            affectReceivers.Add(affectReceiver);
        }

        public override void OnFinishCausingDamage()
        {
            base.OnFinishCausingDamage();

            // Ticking begins only after collection finishes, so every tick works on the full list
            // gathered during activation.
            StartAffectCoroutine();
        }

        private void ActivateEffectVision()
        {
            // Clearing before activation means each cast ticks only on the receivers its own
            // activation collects.
            affectReceivers.Clear();
            fx_Skill3.SetAnimation(true, "animation");
            ActivateTheFirstAffecter();
        }

        private void StartAffectCoroutine()
        {
            affectCoroutine = DoAffectOnTargetCoroutine();
            StartCoroutine(affectCoroutine);
        }

        private void StopAffectCoroutine()
        {
            if (affectCoroutine != null)
            {
                StopCoroutine(affectCoroutine);
                affectCoroutine = null;
            }
        }

        private IEnumerator DoAffectOnTargetCoroutine()
        {
            // A local countdown is used. For example, numberOfAffectTime = 3 gives effects at
            // about 1 s, 2 s and 3 s after the start, and no effect at time 0.
            var _affectCount = numberOfAffectTime;
            while (_affectCount > 0)
            {
                yield return CommonStaticFields.WaitForSeconds(1f);

                AffectAllReceivers();
                _affectCount--;
            }

            // Clears the stored coroutine reference once the ticks run out.
            StopAffectCoroutine();
        }

        private void AffectAllReceivers()
        {
            for (int i = 0; i < affectReceivers.Count; i++)
            {
                // Null entries are skipped, so the other receivers in the list still get their
                // tick.
                if (affectReceivers[i] == null)
                    continue;

                // Receivers on the caster's side get the healing buff; all others take damage and
                // get the 2-second poison.
                if (affectReceivers[i].IsAlly == controller.isAlly)
                {
                    affectReceivers[i].GetBuffs(healingBuffed);
                }
                else
                {
                    affectReceivers[i].GetDamaged(bleedDamages);
                    affectReceivers[i].GetBadEffect(poisonEffect);
                }
            }
        }

        protected override void HandleOnCharacterDie()
        {
            base.HandleOnCharacterDie();
            // Stopping the coroutine on death prevents further ticks from a dead caster.
            StopAffectCoroutine();
        }

        #region Animation Processing

        protected override void EntryAtk_Event(Spine.TrackEntry trackEntry, Spine.Event e)
        {
            switch (e.data.name)
            {
                case "1":
                    ActivateEffectVision();
                    break;
                case "2":
                    OnFinishCastingSkill();
                    break;
                default:
                    break;
            }
        }

        #endregion

        #region Bleed Receiver Trigger

        private void AddBleedReceiver(ISkillAffectReceiver receiver)
        {
            var _bleedReceiver = new SBleedReceiver();
            for (int i = 0, _count = bleedReceiver.Count; i < _count; i++)
            {
                _bleedReceiver = bleedReceiver[i];
                if (_bleedReceiver.IsThisReceiver(receiver))
                {
                    _bleedReceiver.ResetBleedTime();
                    bleedReceiver[i] = _bleedReceiver;
                    return;
                }
            }

            _bleedReceiver.receiver = receiver;
            _bleedReceiver.bleededTime = 0;
            bleedReceiver.Add(_bleedReceiver);

            receiver.GetBadEffect(poisonEffect);

            StartBleedReceivers();
        }

        private void StartBleedReceivers()
        {
            if (bleedCoutine != null) return;
            bleedCoutine = DoBleedReceivers();
            StartCoroutine(bleedCoutine);
        }

        private void StopBleedReceivers()
        {
            if (bleedCoutine != null)
            {
                StopCoroutine(bleedCoutine);
                bleedCoutine = null;
            }
        }

        /// <summary>
        /// Xoa cac bleed receiver chưa có giưa mảng bi trung voi DieHandle
        /// </summary>
        private IEnumerator DoBleedReceivers()
        {
            yield return CommonStaticFields.WaitForSeconds(0.5f);
            var _listCount = bleedReceiver.Count;
            var _bleedReceiver = new SBleedReceiver();
            while (_listCount > 0)
            {
                for (int i = 0; i < _listCount; i++)
                {
                    if (bleedReceiver[i].receiver == null)
                    {
                        bleedReceiver.RemoveAt(i);
                        i--;
                        _listCount = bleedReceiver.Count;
                    }
                    else
                    {
                        _bleedReceiver = bleedReceiver[i];
                        _bleedReceiver.receiver.GetDamaged(bleedDamages);
                        _bleedReceiver.RaiseBleedTime();
                        bleedReceiver[i] = _bleedReceiver;

                        if (_bleedReceiver.IsBleededTimeEqual(bleedTime))
                        {
                            bleedReceiver.RemoveAt(i);
                            i--;
                            _listCount = bleedReceiver.Count;
                        }
                    }
                }
                yield return CommonStaticFields.WaitForSeconds(1f);
                _listCount = bleedReceiver.Count;
            }

            StopBleedReceivers();
        }

        #endregion
    }
}

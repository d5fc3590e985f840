/*
 * Tracks the debuffs on one character in three groups. Stat debuffs subtract from stats through
 * StatsManager and add the value back when they expire. Bad effects (silence, poison, slow) keep
 * one entry per type. A single hard crowd-control slot holds stun, freeze or charm. Update counts
 * every timer down by frame time, and each expiry undoes its own effect and hides its mark. Marks
 * are pooled objects parented to the character, and death, reported through the controller's
 * OnDieAction, removes everything.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Gameplay
{
    public class DebuffedManager : MonoBehaviour
    {
        private CharacterComponents components;
        private OnHeadEffectMarks onHeadEffectMark;

        private GeneralPoolMember stunMark;
        private GeneralPoolMember poisonMark;
        private GeneralPoolMember moveSlowMark;
        private GeneralPoolMember silentMark;
        private GeneralPoolMember charmMark;

        private GameplayEffector gameplayEffecter;

        StatsManager statsManager;

        private Transform trans;

        [SerializeField] private float stunMarkHeight = 4;
        [SerializeField] private float poinsonMarkHeight = 1.5f;

        /// <summary>
        /// Receives silence and hard-CC on and off calls; the die event subscribed in Awake routes
        /// to RemoveAllDebuffs.
        /// </summary>
        IController controller;

        [SerializeField] private List<SStatEffect> listStatsDebuffs = new List<SStatEffect>();
        /// <summary>
        /// Scratch copies for read-modify-write on list items: the entries are structs, so the list
        /// indexer returns a copy that must be written back.
        /// </summary>
        private SStatEffect tempStatsDebuffs = new SStatEffect();
        [SerializeField] private List<SBadEffect> listBadEffects = new List<SBadEffect>();
        private SBadEffect tempBadEffect = new SBadEffect();

        /// <summary>
        /// The single hard-CC slot; a duration above zero means it is active.
        /// </summary>
        [SerializeField] SBadEffect currentHardCCEffect = new SBadEffect();

        void Awake()
        {
            components = GetComponent<CharacterComponents>();
            statsManager = components.StatsManager;
            controller = GetComponent<IController>();
            controller.OnDieAction += HandleOnControllerDie;
            trans = components.Trans;
        }

        /// <summary>
        /// The head-mark bar and effector are fetched here, so the Add methods that touch them
        /// should only be called once Start has run.
        /// </summary>
        private void Start()
        {
            onHeadEffectMark = components.HeadMarksBar;
            gameplayEffecter = GameplayEffector.Instance;
        }
        /// <summary>
        /// Only empties the two lists; it does not add stats back, hide marks or reset the hard-CC
        /// slot.
        /// </summary>
        private void OnDisable()
        {

            if (listBadEffects.Count > 0)
            {
                listBadEffects.Clear();
            }

            if (listStatsDebuffs.Count > 0)
            {
                listStatsDebuffs.Clear();
            }
        }
        private void Update()
        {

            UpdateStatsDebuffsDuration();
            UpdateBadEffectDuration();
            UpdateHardCC();

        }
        /// <summary>
        /// Ticks each entry and writes the copy back. On expiry the entry is removed, i is stepped
        /// back and count is refreshed, so the entry that shifts into slot i is still ticked this
        /// frame.
        /// </summary>
        private void UpdateStatsDebuffsDuration()
        {
            int count = listStatsDebuffs.Count;
            for (int i = 0; i < count; i++)
            {
                tempStatsDebuffs = listStatsDebuffs[i];
                tempStatsDebuffs.duration -= Time.deltaTime;
                listStatsDebuffs[i] = tempStatsDebuffs;
                if (tempStatsDebuffs.duration <= 0)
                {
                    // Passes the updated copy just stored, so the value-equality removal finds
                    // this entry.
                    RemoveStatsDebuffs(listStatsDebuffs[i]);
                    i--;
                    count = listStatsDebuffs.Count;
                }
            }
        }
        private void UpdateBadEffectDuration()
        {

            var count = listBadEffects.Count;
            for (var i = 0; i < count; i++)
            {
                tempBadEffect = listBadEffects[i];
                tempBadEffect.duration -= Time.deltaTime;
                listBadEffects[i] = tempBadEffect;
                if (tempBadEffect.duration <= 0)
                {
                    RemoveBadEffect(listBadEffects[i]);
                    i--;
                    count = listBadEffects.Count;
                }
            }
        }
        /// <summary>
        /// Counts down only while active, so an empty slot is left at zero and never re-expires.
        /// </summary>
        private void UpdateHardCC()
        {
            if (currentHardCCEffect.duration > 0)
            {
                currentHardCCEffect.duration -= Time.deltaTime;

                if (currentHardCCEffect.duration <= 0)
                {
                    RemoveHardCC();
                }
            }
        }

        #region taking buff
        /// <summary>
        /// Move speed keeps a single stacking entry. If one exists, its value and duration are
        /// replaced by the new ones, and only the difference is applied. For example, an existing
        /// 20 replaced by 30 applies another -10, for 30 in total, while a new 10 applies +10. The
        /// new duration wins even if it is shorter. Other stats stack as separate entries, each
        /// subtracting its own value.
        /// </summary>
        public void AddStatsDebuffs(SStatEffect takenStatDebuffs)
        {
            switch (takenStatDebuffs.stat)
            {
                case ECharacterStat.MoveSpeed:
                    SBadEffect takenBadEffect = new SBadEffect();
                    takenBadEffect.effectType = EffectType.MoveSlow;
                    for (int i = 0; i < listStatsDebuffs.Count; i++)
                    {
                        if (listStatsDebuffs[i].stat == ECharacterStat.MoveSpeed)
                        {
                            tempStatsDebuffs = listStatsDebuffs[i];
                            tempStatsDebuffs.duration = takenStatDebuffs.duration;
                            var debuffAmount = takenStatDebuffs.value - tempStatsDebuffs.value;
                            tempStatsDebuffs.value = takenStatDebuffs.value;
                            listStatsDebuffs[i] = tempStatsDebuffs;
                            statsManager.ChangeStatsByAffecter(ECharacterStat.MoveSpeed, -debuffAmount, takenStatDebuffs.valueType);
                            takenBadEffect.duration = tempStatsDebuffs.duration;
                            // Keeps the slow mark's timer in step; AddBadEffect only ever extends
                            // it.
                            AddBadEffect(takenBadEffect);
                            // Returns early so the replaced debuff is not also appended below.
                            return;
                        }
                    }
                    takenBadEffect.duration = takenStatDebuffs.duration;
                    AddBadEffect(takenBadEffect);
                    break;
            }
            statsManager.ChangeStatsByAffecter(takenStatDebuffs.stat, -takenStatDebuffs.value, takenStatDebuffs.valueType);
            listStatsDebuffs.Add(takenStatDebuffs);
            onHeadEffectMark.SetActivationEffectTypeStatus(takenStatDebuffs.stat, false, true);

        }
        /// <summary>
        /// For move speed, removes the first existing move-speed entry, which adds its value back,
        /// and registers a slow effect before appending the new entry. Unlike AddStatsDebuffs, this
        /// path does not call ChangeStatsByAffecter with the new value.
        /// </summary>
        public void AddMoreDebuffs(SStatEffect takenDebuffs)
        {
            if (takenDebuffs.stat == ECharacterStat.MoveSpeed)
            {
                var moveSpeedBuffsAmount = listStatsDebuffs.Count;
                for (int i = 0; i < moveSpeedBuffsAmount; i++)
                {
                    if (listStatsDebuffs[i].stat == ECharacterStat.MoveSpeed)
                    {
                        RemoveStatsDebuffs(listStatsDebuffs[i]);
                        break;
                    }
                }
                SBadEffect takenBadEffect = new SBadEffect();
                takenBadEffect.effectType = EffectType.MoveSlow;
                takenBadEffect.duration = takenDebuffs.duration;
                AddBadEffect(takenBadEffect);
            }
            listStatsDebuffs.Add(takenDebuffs);
            onHeadEffectMark.SetActivationEffectTypeStatus(takenDebuffs.stat, false, true);
        }
        /// <summary>
        /// Removal matches by struct value, so the first entry equal in every field is taken out.
        /// </summary>
        private void RemoveStatsDebuffs(SStatEffect takenStatDebuffs)
        {
            statsManager.ChangeStatsByAffecter(takenStatDebuffs.stat, takenStatDebuffs.value, ValueType.Definition);
            listStatsDebuffs.Remove(takenStatDebuffs);
            onHeadEffectMark.SetActivationEffectTypeStatus(takenStatDebuffs.stat, false, false);
        }

        /// <summary>
        /// Only one entry per effect type: a repeat keeps the longer remaining time and returns
        /// before any silence or mark logic. For example, 1.5 s left and a new 3 s gives 3 s, while
        /// a new 1 s leaves 1.5 s. Types not handled below are still added to the list after the
        /// error log.
        /// </summary>
        public void AddBadEffect(SBadEffect takenBadEffect)
        {
            for (int it = 0; it < listBadEffects.Count; it++)
            {
                if (listBadEffects[it].effectType == takenBadEffect.effectType)
                {

                    tempBadEffect = listBadEffects[it];
                    if (tempBadEffect.duration < takenBadEffect.duration)
                    {
                        tempBadEffect.duration = takenBadEffect.duration;
                        listBadEffects[it] = tempBadEffect;
                    }
                    return;
                }
            }
            listBadEffects.Add(takenBadEffect);
            switch (takenBadEffect.effectType)
            {
                case EffectType.Silent:
                    controller.GetSilent(true);
                    ShowSilentMark();
                    break;
                case EffectType.Poison:
                    ShowPoisonMark();
                    break;
                case EffectType.MoveSlow:
                    ShowMoveSlowMark();
                    break;
                default:
                    Debug.LogError("Missing Effect");
                    break;
            }
        }

        /// <summary>
        /// While a hard CC is active, any new one only extends the time to the larger of the two,
        /// and its type is ignored. So a stun with 2 s left hit by a 3 s freeze stays a stun and
        /// lasts 3 s.
        /// </summary>
        public void AddHardCC(SBadEffect takenHardCC)
        {
            if (currentHardCCEffect.duration > 0)
            {
                currentHardCCEffect.duration = Mathf.Max(currentHardCCEffect.duration, takenHardCC.duration);
                return;
            }
            currentHardCCEffect = takenHardCC;
            switch (takenHardCC.effectType)
            {
                case EffectType.Stun:
                    controller.GetHardCC(EffectType.Stun);
                    ShowStunMark();

                    break;
                case EffectType.Freeze:
                    controller.GetHardCC(EffectType.Freeze);
                    // Freeze reuses the single slow mark object and lights the attack-speed mark
                    // as well.
                    ShowMoveSlowMark();
                    onHeadEffectMark.SetActivationEffectTypeStatus(ECharacterStat.AttackSpeed, false, true);
                    break;
                case EffectType.Charm:
                    controller.GetHardCC(EffectType.Charm);
                    ShowCharmMark();
                    break;

            }
        }
        #endregion
        #region remove buff


        private void RemoveBadEffect(SBadEffect takenBadEffect)
        {
            listBadEffects.Remove(takenBadEffect);
            switch (takenBadEffect.effectType)
            {
                case EffectType.None:
                    break;
                case EffectType.Silent:
                    controller.GetSilent(false);
                    HideSilentMark();
                    break;
                case EffectType.Poison:
                    HidePoinsonMark();
                    break;
                case EffectType.MoveSlow:
                    HideMoveSlowMark();
                    break;
                default:
                    Debug.LogError("Missing Effect!!! " + takenBadEffect.effectType);
                    break;
            }
        }

        /// <summary>
        /// Zeroes the timer first so UpdateHardCC stops ticking. RemoveAllDebuffs calls this
        /// whether or not a hard CC is active, so the switch then runs on whatever type the slot
        /// last held.
        /// </summary>
        private void RemoveHardCC()
        {
            currentHardCCEffect.duration = 0;
            switch (currentHardCCEffect.effectType)
            {
                case EffectType.Stun:
                    controller.UnGetHardCC(currentHardCCEffect.effectType);
                    HideStunMark();
                    break;
                case EffectType.Freeze:
                    controller.UnGetHardCC(currentHardCCEffect.effectType);
                    HideMoveSlowMark();
                    onHeadEffectMark.SetActivationEffectTypeStatus(ECharacterStat.AttackSpeed, false, false);
                    break;
                case EffectType.Charm:
                    controller.UnGetHardCC(currentHardCCEffect.effectType);
                    HideCharmMark();
                    break;
            }
        }

        /// <summary>
        /// Walks the lists backwards because each removal shrinks the list being iterated.
        /// </summary>
        public void RemoveAllDebuffs()
        {

            for (int i = listStatsDebuffs.Count - 1; i >= 0; i--)
            {
                RemoveStatsDebuffs(listStatsDebuffs[i]);
            }

            for (int i = listBadEffects.Count - 1; i >= 0; i--)
            {
                RemoveBadEffect(listBadEffects[i]);
            }
            RemoveHardCC();
        }
        #endregion


        void HandleOnControllerDie()
        {
            RemoveAllDebuffs();
        }

        /// <summary>
        /// The null check keeps at most one stun mark; it is parented to the character at
        /// stunMarkHeight above its origin.
        /// </summary>
        private void ShowStunMark()
        {
            if (stunMark == null)
            {
                stunMark = GeneralObjectPool.Current.TakeInstance(gameplayEffecter.StunMarkInstanceID, true);
                stunMark.transform.SetParent(trans);
                stunMark.transform.localPosition = new Vector3(0, stunMarkHeight, 0);
                stunMark.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Unparents before returning the mark to its pool, so it is not left in this character's
        /// hierarchy.
        /// </summary>
        private void HideStunMark()
        {
            if (stunMark != null)
            {
                stunMark.transform.SetParent(null);
                stunMark.gameObject.SetActive(false);
                stunMark.Pool.PushInstance(stunMark);
                stunMark = null;
            }
        }
        /// <summary>
        /// Uses stunMarkHeight, so charm and stun marks sit at the same height.
        /// </summary>
        private void ShowCharmMark()
        {
            if (charmMark == null)
            {
                charmMark = GeneralObjectPool.Current.TakeInstance(gameplayEffecter.CharmMarkInstanceID, true);
                charmMark.transform.SetParent(trans);
                charmMark.transform.localPosition = new Vector3(0, stunMarkHeight, 0);
                charmMark.gameObject.SetActive(true);
            }
        }

        private void HideCharmMark()
        {
            if (charmMark != null)
            {
                charmMark.transform.SetParent(null);
                charmMark.gameObject.SetActive(false);
                charmMark.Pool.PushInstance(charmMark);
                charmMark = null;
            }
        }
        /// <summary>
        /// Unlike the other marks, the position and activation are reapplied on every call, not
        /// just when first taken.
        /// </summary>
        private void ShowPoisonMark()
        {
            if (poisonMark == null)
            {
                poisonMark = GeneralObjectPool.Current.TakeInstance(gameplayEffecter.PoinsonMarkInstanceID, true);
                poisonMark.transform.SetParent(trans);
            }
            poisonMark.transform.localPosition = new Vector3(0, poinsonMarkHeight, 0);
            poisonMark.gameObject.SetActive(true);
        }
        private void HidePoinsonMark()
        {
            if (poisonMark != null)
            {
                poisonMark.transform.SetParent(null);
                poisonMark.gameObject.SetActive(false);
                poisonMark.Pool.PushInstance(poisonMark);
                poisonMark = null;
            }
        }

        /// <summary>
        /// One mark object serves both the MoveSlow effect and Freeze, and it sits at the
        /// character's origin.
        /// </summary>
        private void ShowMoveSlowMark()
        {
            if (moveSlowMark == null)
            {
                moveSlowMark = GeneralObjectPool.Current.TakeInstance(gameplayEffecter.MoveSlowMarkInstanceID, true);
                moveSlowMark.transform.SetParent(trans);
                moveSlowMark.transform.localPosition = Vector3.zero;
                moveSlowMark.gameObject.SetActive(true);
            }
        }

        private void HideMoveSlowMark()
        {
            if (moveSlowMark != null)
            {
                moveSlowMark.transform.SetParent(null);
                moveSlowMark.gameObject.SetActive(false);
                moveSlowMark.Pool.PushInstance(moveSlowMark);
                moveSlowMark = null;
            }
        }

        /// <summary>
        /// Also placed at stunMarkHeight.
        /// </summary>
        private void ShowSilentMark()
        {
            if (silentMark == null)
            {
                silentMark = GeneralObjectPool.Current.TakeInstance(gameplayEffecter.SilentMarkInstanceID, true);
                silentMark.transform.SetParent(trans);
                silentMark.transform.localPosition = new Vector3(0, stunMarkHeight, 0);
                silentMark.gameObject.SetActive(true);
            }
        }

        private void HideSilentMark()
        {
            if (silentMark != null)
            {
                silentMark.transform.SetParent(null);
                silentMark.gameObject.SetActive(false);
                silentMark.Pool.PushInstance(silentMark);
                silentMark = null;
            }
        }

    }
}

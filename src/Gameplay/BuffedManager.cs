/*
 * Tracks the timed stat buffs on one character. Each frame, Update lowers every buff's duration by
 * the frame time and removes expired buffs through RemoveBuffs. RemoveBuffs passes the negated
 * value to the StatsManager and clears the buff's head mark. AddMoreBuffs keeps a single entry
 * each for complete physic resist, complete magic resist and debuff resist, merging any repeat
 * into that entry. Buffs of any other stat are appended as separate entries and light their head
 * mark.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Gameplay
{
    public class BuffedManager : MonoBehaviour
    {
        private CharacterComponents components;
        private StatsManager statsManager;
        private OnHeadEffectMarks onHeadEffectMarks;

        [SerializeField, Space(10f)] private List<SStatEffect> listBuffs = new List<SStatEffect>();

        private SStatEffect tempStatsBuffs = new SStatEffect();

        private void Awake()
        {
            // Awake needs CharacterComponents on the same GameObject, and the stats manager is
            // taken from it.
            components = GetComponent<CharacterComponents>();
            statsManager = components.StatsManager;
        }

        private void OnDisable()
        {
            // The list is emptied directly rather than through RemoveBuffs, so no stat change or
            // head mark call is made for these entries.
            if (listBuffs.Count > 0) listBuffs.Clear();
        }

        private void Update()
        {
            UpdateBuffsDuration();
        }

        private void UpdateBuffsDuration()
        {
            var lIndexcount = listBuffs.Count;
            for (var i = 0; i < lIndexcount; i++)
            {
                tempStatsBuffs = listBuffs[i];
                tempStatsBuffs.duration -= Time.deltaTime;
                listBuffs[i] = tempStatsBuffs;

                if (tempStatsBuffs.duration <= 0)
                {
                    RemoveBuffs(listBuffs[i]);
                    // Removal shifts the next buff into index i, so i steps back to revisit that
                    // index and the count is refreshed. With [A 0.01s, B 2s] and a 0.02s frame, A
                    // is removed, i goes to -1 and then 0, and B is handled at index 0.
                    i--;
                    lIndexcount = listBuffs.Count;
                }
            }
        }

        public void RemoveBuffs(SStatEffect removedBuffs)
        {
            statsManager.ChangeStatsByAffecter(removedBuffs.stat, -removedBuffs.value);
            listBuffs.Remove(removedBuffs);

            if (components.HeadMarksBar != null)
                components.HeadMarksBar.SetActivationEffectTypeStatus(removedBuffs.stat, true, false);
        }

        public void AddMoreBuffs(SStatEffect buffs)
        {
            switch (buffs.stat)
            {
                case ECharacterStat.CompletePhysicResist:
                    var receviedBuffCount = listBuffs.Count;
                    for (int i = 0; i < receviedBuffCount; i++)
                    {
                        if (listBuffs[i].stat == ECharacterStat.CompletePhysicResist)
                        {
                            // Only one entry is kept for this stat: the new buff replaces the old
                            // one and takes the longer duration. An existing 3s plus a new 5s
                            // leaves 5s; an existing 3s plus a new 2s keeps the new buff's value
                            // with 3s.
                            var newDuration = Mathf.Max(listBuffs[i].duration, buffs.duration);
                            buffs.duration = newDuration;
                            listBuffs[i] = buffs;
                            return;
                        }
                    }

                    listBuffs.Add(buffs);
                    break;

                case ECharacterStat.CompleteMagicResist:
                    var receviedBuffCount2 = listBuffs.Count;
                    for (int i = 0; i < receviedBuffCount2; i++)
                    {
                        if (listBuffs[i].stat == ECharacterStat.CompleteMagicResist)
                        {
                            var newDuration = Mathf.Max(listBuffs[i].duration, buffs.duration);
                            buffs.duration = newDuration;
                            listBuffs[i] = buffs;
                            return;
                        }
                    }

                    listBuffs.Add(buffs);
                    break;

                case ECharacterStat.DebuffResist:
                    var receviedBuffCount3 = listBuffs.Count;
                    for (var i = 0; i < receviedBuffCount3; i++)
                    {
                        
                        if (listBuffs[i].stat == ECharacterStat.DebuffResist)
                        {
                            var newDuration = Mathf.Max(listBuffs[i].duration, buffs.duration);
                            // Debuff resist also keeps the larger value: an existing 0.3 for 4s
                            // plus a new 0.5 for 1s becomes 0.5 for 4s.
                            var newValue = Mathf.Max(listBuffs[i].value, buffs.value);
                            buffs.duration = newDuration;
                            buffs.value = newValue;
                            listBuffs[i] = buffs;
                            return;
                        }
                    }

                    listBuffs.Add(buffs);
                    break;

                // Other stats stack, each buff being its own entry with its own timer; only this
                // branch turns the head mark on.
                default:
                    listBuffs.Add(buffs);

                    if (components.HeadMarksBar != null)
                        components.HeadMarksBar.SetActivationEffectTypeStatus(buffs.stat, true, true);

                    break;
            }
        }
    }
}

/*
 * Applies a damage-over-time poison and a slow to targets, with AffectOnTarget called by
 * QueenNormalAttack on each hit. A new target joins bleedReceiver, and a target already listed has
 * its count reset. One shared coroutine damages every listed receiver once per second, starting
 * 0.5 s after it begins. It drops receivers that are null or have taken bleedTime ticks. When the
 * list empties the coroutine stops, and the next new receiver starts a fresh one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Gameplay
{
  public class QueenPoison : HeroSkillDamage
  {
    [SerializeField]
    private SingleValueConfig durationData;
    [SerializeField]
    private SingleValueConfig slowEffectData;
    /// <summary>
    /// The level duration in seconds, also used for the slow and poison durations and truncated
    /// into the tick count.
    /// </summary>
    float duration;
    [SerializeField]
    SStatEffect slowEffect;

    IEnumerator bleedCoutine;
    /// <summary>
    /// bleedTime is overwritten per level. For example, a duration of 4.7 gives 4 ticks.
    /// </summary>
    [Space(20)]
    [Header("Bleed Damage Logic")]
    [SerializeField]
    [Tooltip("So lan nhay sat thuong doc")]
    int bleedTime = 5;
    [SerializeField]
    SBadEffect poisonEffect;
    //Kẻ thù đang bị nhiễm độc nhiễm độc (tính damage, hiệu ứng lag)
    List<SBleedReceiver> bleedReceiver = new List<SBleedReceiver>();

    public override void GetSkillStatsOnLevel(int level)
    {
      // Does not call the base. Damage is the raw level value, and the empty HandleOnStatsChanged
      // keeps stat changes from altering it.
      skillLevel = level;
      duration = durationData.GetIndexValue(level);
      bleedTime = (int)duration;
      skillDamages.value = damageData.GetIndexValue(skillLevel);

      slowEffect.value = slowEffectData.GetIndexValue(level);
      slowEffect.duration = duration;
      poisonEffect.duration = duration;
    }

    protected override void InitStructDamages()
    {
      // Only sets the damage sources; no stat scaling is applied.
      skillDamages.characterSource = components.HeroStatsManager;
      skillDamages.skillSource = this;
    }

    protected override void HandleOnStatsChanged(ECharacterStat statType)
    {

    }

    public override void AffectOnTarget(ISkillAffectReceiver affectReceiver)
    {
      // There is no direct hit damage, only the bleed and the slow.
      AddBleedReceiver(affectReceiver);
      affectReceiver.GetDebuffs(slowEffect);
    }

    private void AddBleedReceiver(ISkillAffectReceiver receiver)
    {
      SBleedReceiver item = new SBleedReceiver();

      // nếu đã có đối tượng trong coroutine -> restart thời gian đối tượng bị trúng bleed
      for (int i = bleedReceiver.Count, j = 0; j < i; j++)
      {
        // The modified entry is written back into the list after its count is reset, so a repeat
        // hit refreshes the target instead of adding a duplicate.
        item = bleedReceiver[j];
        // nếu đúng là nó, restart thời gian đối tượng
        if (item.IsThisReceiver(receiver))
        {
          item.ResetBleedTime();
          bleedReceiver[j] = item;
          receiver.GetBadEffect(poisonEffect);
          return;
        }
      }
      // nếu đối tượng chưa xuất hiện -> thêm vào
      item.receiver = receiver;
      item.bleededTime = 0;
      bleedReceiver.Add(item);
      // Returns at once if the coroutine is already running.
      receiver.GetBadEffect(poisonEffect);
      //nếu trùng bắt đầu -> ignore
      StartBleedReceivers();
    }

    /// <summary>
    /// Bắt đầu coroutine.
    /// </summary>
    void StartBleedReceivers()
    {
      if (bleedCoutine != null)
        return;
      bleedCoutine = DoBleedReceivers();
      StartCoroutine(bleedCoutine);
    }

    /// <summary>
    /// Kết thúc coroutine khi hoàn thành
    /// </summary>
    void StopBleedReceivers()
    {
      if (bleedCoutine != null)
      {
        StopCoroutine(bleedCoutine);
        // Cleared so that StartBleedReceivers can start a new coroutine later.
        bleedCoutine = null;
      }
    }

    /// <summary>
    /// Coroutine bắt đầu.
    /// </summary>
    /// <returns></returns>
    private IEnumerator DoBleedReceivers()
    {
      // The first tick comes 0.5 s after the coroutine starts.
      yield return CommonStaticFields.WaitForSeconds(0.5f);
      int receiverCount = bleedReceiver.Count;
      SBleedReceiver receiver = new SBleedReceiver();
      while (receiverCount > 0)
      {
        for (int i = 0; i < receiverCount; i++)
        {
          // Removes a null receiver, steps i back so the next entry is not skipped, and re-reads
          // the count.
          if (bleedReceiver[i].receiver == null)
          {
            bleedReceiver.RemoveAt(i);
            i--;
            receiverCount = bleedReceiver.Count;
            continue;
          }

          receiver = bleedReceiver[i];
          receiver.receiver.GetDamaged(skillDamages);
          receiver.RaiseBleedTime();
          bleedReceiver[i] = receiver;
          // For example, with bleedTime 4 a receiver is removed right after its 4th damage tick.
          if (receiver.IsBleededTimeEqual(bleedTime))
          {
            bleedReceiver.RemoveAt(i);
            i--;
            receiverCount = bleedReceiver.Count;
            continue;
          }
        }

        yield return CommonStaticFields.WaitForSeconds(1);
        // Re-read after the wait so that receivers added meanwhile are ticked, and the loop ends
        // when the list is empty.
        receiverCount = bleedReceiver.Count;
      }
      StopBleedReceivers();
    }
  }
}

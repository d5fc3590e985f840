/*
 * Melee basic attack that adds a poison damage over time to each receiver it hits. Each hit deals
 * normal damage and registers the receiver. A new receiver also gets the poison bad effect, while
 * a receiver already on the list only has its tick count reset. One shared coroutine starts 0.5 s
 * after it is first started and then deals bleedDamages to every listed receiver once per second.
 * It drops receivers that are null or have taken bleedTime ticks, and ends when the list is empty.
 * GetEffectStatsData sets the tick count and the per-tick damage per level.
 */
namespace Gameplay {
  using System.Collections;
  using System.Collections.Generic;
  using UnityEngine;

  public class SandkingNormalAttack : NormalMeleeAttack {
    /// <summary>
    /// Holds the running tick coroutine; null means none is running, which is what
    /// StartBleedReceivers checks.
    /// </summary>
    IEnumerator bleedCoutine;

    [Space(20)]
    [Header("Bleed Damage Logic")]
    [Tooltip("So lan nhay sat thuong doc")]
    [SerializeField] int bleedTime = 5;
    [SerializeField] SSkillDamages bleedDamages = new SSkillDamages();
    [SerializeField] SBadEffect poisonEffect = new SBadEffect();

    List<SBleedReceiver> bleedReceiver = new List<SBleedReceiver>();

    public void GetEffectStatsData(int level, PairValueConfig bleedDamageData) {
      // The config duration is truncated into a tick count, so 5.0 gives 5 one-second ticks, and
      // the poison effect lasts the same number of seconds.
      bleedTime = (int)bleedDamageData.GetValueAndDurationStats(level).duration;
      bleedDamages.value = bleedDamageData.GetValueAndDurationStats(level).value;
      poisonEffect.duration = bleedTime;
    }

    public override void AffectOnTarget(ISkillAffectReceiver affectReceiver) {
      affectReceiver.GetDamaged(skillDamages);
      affectReceiver.ShowMeleeHitFx();
      AddBleedReceiver(affectReceiver);
    }

    void AddBleedReceiver(ISkillAffectReceiver receiver) {
      SBleedReceiver receiverData = new SBleedReceiver();
      for (int i = 0, receiverCount = bleedReceiver.Count; i < receiverCount; i++) {
        receiverData = bleedReceiver[i];
        // A repeat hit on a listed receiver restarts its ticks without applying the poison effect
        // again, and the updated entry is written back into the list.
        if (receiverData.IsThisReceiver(receiver)) {
          receiverData.ResetBleedTime();
          bleedReceiver[i] = receiverData;
          return;
        }
      }

      receiverData.receiver = receiver;
      receiverData.bleededTime = 0;
      bleedReceiver.Add(receiverData);
      receiver.GetBadEffect(poisonEffect);
      StartBleedReceivers();
    }

    void StartBleedReceivers() {
      if (bleedCoutine != null) {
        return;
      }

      bleedCoutine = DoBleedReceivers();
      StartCoroutine(bleedCoutine);
    }

    void StopBleedReceivers() {
      if (bleedCoutine != null) {
        StopCoroutine(bleedCoutine);
        bleedCoutine = null;
      }
    }

    IEnumerator DoBleedReceivers() {
      yield return CommonStaticFields.WaitForSeconds(.5f);
      int receiverCount = this.bleedReceiver.Count;
      SBleedReceiver bleedReceiver = new SBleedReceiver();
      // The count is reread after each one-second wait, so receivers added meanwhile are picked up
      // on the next round.
      while (receiverCount > 0) {
        for (int i = 0; i < receiverCount; i++) {
          //Check if receiver is out of reach
          if (this.bleedReceiver[i].receiver == null) {
            // RemoveAt(i--) keeps the index on the element that shifted into slot i, and
            // refreshing the count keeps the loop bound matching the list.
            this.bleedReceiver.RemoveAt(i--);
            receiverCount = this.bleedReceiver.Count;
          } else {
            //Make bleed damage and increase bleeding time
            bleedReceiver = this.bleedReceiver[i];
            bleedReceiver.receiver.GetDamaged(bleedDamages);
            bleedReceiver.RaiseBleedTime();
            this.bleedReceiver[i] = bleedReceiver;
            // With bleedTime 5, a receiver takes 5 ticks one second apart and is then removed.
            if (bleedReceiver.IsBleededTimeEqual(bleedTime)) {
              this.bleedReceiver.RemoveAt(i--);
              receiverCount = this.bleedReceiver.Count;
            }
          }
        }

        yield return CommonStaticFields.WaitForSeconds(1f);
        receiverCount = this.bleedReceiver.Count;
      }
      // The handle is cleared so that a later hit can start a fresh coroutine.
      StopBleedReceivers();
    }
  }
}

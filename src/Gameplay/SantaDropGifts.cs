/*
 * A charge-based skill. Each cast uses one of stackCount charges and drops a pooled gift that
 * explodes after delayToExplose. Between charges a short delayDrop lockout runs. Using the last
 * charge starts the full cooldown, and RefreshCooldown refills the charges only once all were
 * spent. The gift pool is built in Start, one gift per charge, and death hides every gift.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Gameplay
{
  public class SantaDropGifts : HeroSkillDamage
  {
    [Space(10)]
    [SerializeField]
    SingleValueConfig stackData;
    [SerializeField]
    SingleValueConfig stunData;
    [SerializeField]
    SingleValueConfig delayData;

    [SerializeField]
    SantaExplosionGift santaGift;
    [SerializeField]
    Transform dropPosition;
    int currentStackLeft;

    [Space(10)]
    [SerializeField]
    SBadEffect stunEffect;
    [SerializeField]
    List<SantaExplosionGift> giftPool = new List<SantaExplosionGift>();
    [SerializeField]
    float delayToExplose = 3;
    [SerializeField]
    float delayDrop = 2;
    [SerializeField]
    Vector2 throwForce = new Vector2(50, 50);
    [SerializeField]
    protected SPushEffect pushEffect;
    [SerializeField]
    protected SKnockEffect knockEffect;

    [SerializeField]
    int stackCount = 3;

    protected override void Start()
    {
      base.Start();
      InitFireballPool();
      // Starts with all charges available.
      currentStackLeft = stackCount;
    }

    void InitFireballPool()
    {
      // Each gift is created once and given this skill, the ally flag, the explosion delay and the
      // push and knock settings as they are when Start runs.
      for (int i = 0; i < stackCount; i++)
      {
        SantaExplosionGift gift = Instantiate(santaGift);
        gift.Init(this, controller.isAlly, delayToExplose, pushEffect, knockEffect);
        giftPool.Add(gift);
      }
    }

    public override void GetSkillStatsOnLevel(int level)
    {
      base.GetSkillStatsOnLevel(level);
      // The charge count comes from the level data.
      stackCount = (int)stackData.GetIndexValue(level);
      delayToExplose = delayData.GetIndexValue(level);
      float durationStunStats = stunData.GetIndexValue(level);
      stunEffect.duration = durationStunStats;
    }

    public override void OnTriggerSkill()
    {
      // trigger khi skill đã sẵn sàng.
      // và khi state của hero hiện tại là đang ở trạng thái cho phép casting skill.
      if (!IsAvailable())
        return;

      FlipRotationOnCast();

      controller.ToCastingState(this);

      SetAnimation();
      // With stackCount 3, casts leave 2, 1 and then 0 charges, and the third cast starts the full
      // cooldown.
      currentStackLeft--;

      // Reaching zero starts the full cooldown; otherwise only the short lockout runs.
      if (currentStackLeft == 0)
        StartCooldown();
      else
        CooldownStack();
    }

    #region Effect Logic
    public override void AffectOnTarget(ISkillAffectReceiver affectReceiver)
    {
      base.AffectOnTarget(affectReceiver);
      affectReceiver.GetBadEffect(stunEffect);
    }
    #endregion

    #region Cooldown Stack
    void CooldownStack()
    {
      // A short lockout between charges rather than a full cooldown, shown on the skill button if
      // one is set.
      isReady = false;
      Invoke("RefreshCooldown", delayDrop);
      if (groupButtonSkill != null)
        groupButtonSkill.DisplayCooldown(delayDrop);
    }

    public override void RefreshCooldown()
    {
      // Runs after the lockout too, but keeps the remaining count in that case; charges refill
      // only when none are left.
      base.RefreshCooldown();
      if (currentStackLeft == 0)
        currentStackLeft = stackCount;
    }
    #endregion

    public override void OnFinishCausingDamage()
    {
      // Steals life from the damage dealt, without the sound or screen shake of the normal
      // attacks.
      if (totalCausedDamage > 0)
      {
        statManager.StealLifeOnCausedDamage(totalCausedDamage);
        totalCausedDamage = 0;
      }
    }

    /// <summary> Callback in Spine Skel </summary>
    protected override void EntryAtk_Event(Spine.TrackEntry trackEntry, Spine.Event e)
    {
      switch (e.Data.Name)
      {
        case "1":
          DropAGift();
          break;
        case "2":
          OnFinishCastingSkill();
          break;
      }
    }

    void DropAGift()
    {
      // Indexed by the charges left after the decrement, so with 3 charges gifts 2, 1 and 0 are
      // used in turn. The horizontal force is signed by facing with a random extra. The landing
      // height is the caster's y plus a random offset minus 0.5.
      giftPool[currentStackLeft]
            .Drop(
                dropPosition.position,
                new Vector2((throwForce.x + CommonStaticFields.GetRandomInRange(200))*Mathf.Sign(trans.localScale.x),throwForce.y),
                trans.position.y + CommonStaticFields.GetRandomInRange(0.5f) - 0.5f
              );
    }

    protected override void HandleOnCharacterDie()
    {
      base.HandleOnCharacterDie();
      // Every gift is hidden and put back under this skill's transform.
      foreach (SantaExplosionGift gift in giftPool)
      {
        gift.gameObject.SetActive(false);
        gift.transform.SetParent(transform);
      }
    }
  }
}

/*
 * A one-time transformation triggered by health. A listener marks the skill ready when the health
 * rate falls to the threshold, and casts at once if the caster is idle or moving. Spine event "1"
 * swaps the skin, grows the caster 1.5 times, applies the same power buff to seven stats and sets
 * isTriggeredGiant, which keeps IsAvailable false afterward. MecanimBox is off during the
 * animation and comes back on at event "2" or when the cast is interrupted.
 */
using UnityEngine;
using Spine;

namespace Gameplay
{
  public class SantaGiantUp : HeroSkill
  {
    [SerializeField]
    SingleValueConfig giantUpHealthData;
    [SerializeField]
    SingleValueConfig powerUpFactorData;

    [SerializeField]
    SpineEffectAnimationEventTrigger fxGiantUp;

    /// <summary>
    /// Set on activation and never reset here, which makes the transformation happen only once.
    /// </summary>
    bool isTriggeredGiant;
    /// <summary>
    /// The default 0.2 triggers at 20% health or below; the level data overwrites it.
    /// </summary>
    float healthRateToGiantUp = 0.2f;
    [SerializeField]
    SStatEffect power;

    protected override void Start()
    {
      base.Start();
      statManager.AddHealthChangedListener(new HandleOnHealthChanged(this.OnHealthChanged), true);
      fxGiantUp.Init(false);
    }

    void OnHealthChanged()
    {
      if (isTriggeredGiant)
        return;
      if (statManager.GetHealthRate() <= healthRateToGiantUp)
      {
        isReady = true;
        // In any other state only isReady is set, and the cast waits for another OnTriggerSkill
        // call.
        if (controller.currentState == controller.idleState || controller.currentState == controller.moveState)
          OnTriggerSkill();
      }
    }

    public override void GetSkillStatsOnLevel(int level)
    {
      base.GetSkillStatsOnLevel(level);
      healthRateToGiantUp = giantUpHealthData.GetIndexValue(level);
      power.value = powerUpFactorData.GetIndexValue(level);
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

      StartCooldown();
    }

    public override bool IsAvailable()
    {
      // Replaces the base check; availability is only ready and not yet transformed.
      return !isTriggeredGiant && isReady;
    }

    protected virtual void SetAnimation()
    {
      components.MecanimBox.enabled = false;
      TrackEntry entryAtk = controller.SetAnimation("Passive", AnimationType.None, false);
      entryAtk.Event += new Spine.AnimationState.TrackEntryEventDelegate(EntryAtk_Event);
      fxGiantUp.SetAnimation(true, "animation", false);
    }

    #region Editor Auto Events
    protected virtual void EntryAtk_Event(Spine.TrackEntry trackEntry, Spine.Event e)
    {
      switch (e.Data.Name)
      {
        case "1":
          ActivateTheFirstAffecter();
          break;
        case "2":
          OnFinishCastingSkill();
          components.MecanimBox.enabled = true;
          break;
      }
    }

    public override void ActivateTheFirstAffecter()
    {
      components.SkeletonAnimation.skeleton.SetSkin("2");
      // Multiplies the current scale, so the facing sign is kept.
      trans.localScale *= 1.5f;
      GetPoweredUp();
      isTriggeredGiant = true;
    }

    void GetPoweredUp()
    {
      // Reuses the one power struct and changes only stat before each GetBuffs call, so all seven
      // buffs share power.value.
      power.stat = ECharacterStat.Armor;
      statManager.GetBuffs(power);

      power.stat = ECharacterStat.AttackSpeed;
      statManager.GetBuffs(power);

      power.stat = ECharacterStat.HealthRegen;
      statManager.GetBuffs(power);

      power.stat = ECharacterStat.MagicResist;
      statManager.GetBuffs(power);

      power.stat = ECharacterStat.MoveSpeed;
      statManager.GetBuffs(power);

      power.stat = ECharacterStat.PhysicDamages;
      statManager.GetBuffs(power);

      power.stat = ECharacterStat.MagicDamages;
      statManager.GetBuffs(power);
    }
    void PowerDown()
    {

    }

    protected override void HandleOnCharacterDie()
    {
      base.HandleOnCharacterDie();
      // Cancels every pending Invoke on this component.
      CancelInvoke();
    }

    public override void OnBreakCastingSkill()
    {
      base.OnBreakCastingSkill();
      components.MecanimBox.enabled = true;
    }

    public override void OnFinishCastingSkill()
    {
      // Selects skill ID 0 and tells the controller the cast ended, instead of calling the base.
      skillManager.SelectSkillWithID(0);
      controller.OnFinishCastingSkill(keepAttackChanceOnAutoMode);
    }
    #endregion
  }
}

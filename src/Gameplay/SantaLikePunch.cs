/*
 * A punch that deals damage as a fraction of the target's health instead of using skillDamages. A
 * target at or below the knock-out rate receives that rate, and any other target receives
 * damageOnHealthRate. Every target is also pushed away from where the caster stood when the cast
 * began.
 */
using UnityEngine;

namespace Gameplay
{
  public class SantaLikePunch : HeroSkillDamage
  {
    [SerializeField]
    SingleValueConfig damageOnHealthRateData;
    [SerializeField]
    SingleValueConfig healthRateToKnockOutData;

    /// <summary>
    /// Defaults that GetSkillStatsOnLevel replaces per level.
    /// </summary>
    float healthRateToDie = 0.1f;
    float damageOnHealthRate = 0.09f;

    [SerializeField]
    SpineEffectAnimationEventTrigger fxPunch;

    [SerializeField]
    protected SPushEffect pushEffect;

    protected override void Start()
    {
      base.Start();
      fxPunch.Init(false);
    }

    public override void GetSkillStatsOnLevel(int level)
    {
      base.GetSkillStatsOnLevel(level);
      damageOnHealthRate = damageOnHealthRateData.GetIndexValue(level);
      healthRateToDie = healthRateToKnockOutData.GetIndexValue(level);
    }

    protected override void InitStructDamages()
    {
      // Sets no damage value, since the hit uses health rates; only the cooldown gets the stat
      // reduction.
      skillDamages.characterSource = components.HeroStatsManager;
      skillDamages.skillSource = this;
      cooldown = statManager.GetCooldownRedutionStat(cooldown);
    }

    protected override void HandleOnStatsChanged(ECharacterStat statType)
    {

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

    public override void AffectOnTarget(ISkillAffectReceiver affectReceiver)
    {
      // For example, with a threshold of 0.1 and a rate of 0.09, a target at 8% health receives
      // 0.1 and a target at 50% receives 0.09.
      if (affectReceiver.GetHealthRate() <= healthRateToDie)
        affectReceiver.GetDamageOnHealthRate(healthRateToDie);
      else
        affectReceiver.GetDamageOnHealthRate(damageOnHealthRate);
      affectReceiver.GetPushed(pushEffect);
    }

    protected override void SetAnimation()
    {
      Spine.TrackEntry entryAtk = controller.SetAnimation(CommonStaticFields.GetSkillAnim(skillNumber), AnimationType.None, false);
      entryAtk.Event += new Spine.AnimationState.TrackEntryEventDelegate(EntryAtk_Event);
      fxPunch.SetAnimation(true, "animation", false);
      // The push point is captured at cast start, so the caster's later movement does not change
      // the push origin.
      pushEffect.pushPoint = trans.position;
    }

    public override void ActivateTheFirstAffecter()
    {
      base.ActivateTheFirstAffecter();
      PlayMainSfxSound();
    }

    public override void OnBreakCastingSkill()
    {
      base.OnBreakCastingSkill();
      // Hides the punch effect when the cast is interrupted.
      fxPunch.SetActive(false);
    }

    protected override void HandleOnCharacterDie()
    {
      base.HandleOnCharacterDie();
      fxPunch.SetActive(false);
    }
  }
}

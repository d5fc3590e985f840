/*
 * A blink skill. The cast plays a start sound. Spine event "1" moves the caster blinkDistance
 * along its facing, clamped to the background bounds, and plays the blink effect. Event "2"
 * finishes the cast and plays the end sound. The cooldown comes from this skill's own level data,
 * and InitStructDamages applies the stat manager's reduction to it.
 */
using UnityEngine;

namespace Gameplay
{
  /// <summary>
  /// Skill chủ động: thuấn di.
  /// </summary>
  public class QueenThuanDi : HeroSkill
  {
    [SerializeField]
    private SingleValueConfig cooldownData;

    [SerializeField]
    private SingleValueConfig blinkDistanceData;
    float blinkDistance;

    [SerializeField]
    public ParticleSystem fxBlink;

    [SerializeField]
    AudioSource sfxBlinkStart;
    [SerializeField]
    AudioSource sfxBlinkEnd;

    public override void GetSkillStatsOnLevel(int level)
    {
      base.GetSkillStatsOnLevel(level);
      // Overwrites the base cooldown with this skill's own data.
      cooldown = cooldownData.GetIndexValue(level);
      blinkDistance = blinkDistanceData.GetIndexValue(level);
    }

    protected override void InitStructDamages()
    {
      base.InitStructDamages();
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

      SoundManager.PlaySound(sfxBlinkStart);
    }

    /// <summary>
    /// Main effect của skill thuấn di, cho chạy FX trước khi dứt điểm.
    /// </summary>
    public override void ActivateTheFirstAffecter()
    {
      // localScale.x gives the direction and also scales the distance when its size is not 1. For
      // example, x=2, distance 3 and scale -1 give -1, which is then clamped to the left boundary.
      Vector3 blinkPos = new Vector3(Mathf.Clamp(trans.position.x + blinkDistance * trans.localScale.x, BackgroundBoundaries.Left, BackgroundBoundaries.Right), trans.position.y, trans.position.z);
      trans.position = blinkPos;
      fxBlink.Play();
    }

    protected virtual void SetAnimation()
    {
      // Uses the shared skill-number clip with AnimationType.None.
      Spine.TrackEntry entryAtk = controller.SetAnimation(CommonStaticFields.GetSkillAnim(skillNumber), AnimationType.None, false);
      entryAtk.Event += new Spine.AnimationState.TrackEntryEventDelegate(EntryAtk_Event);
    }

    protected virtual void EntryAtk_Event(Spine.TrackEntry trackEntry, Spine.Event e)
    {
      switch (e.Data.Name)
      {
        case "1":
          ActivateTheFirstAffecter();
          break;
        case "2":
          OnFinishCastingSkill();
          break;
      }
    }

    /// <summary>
    /// Plays the end sound after the base finishes the cast.
    /// </summary>
    public override void OnFinishCastingSkill()
    {
      base.OnFinishCastingSkill();
      SoundManager.PlaySound(sfxBlinkEnd);
    }
  }
}

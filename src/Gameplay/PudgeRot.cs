/*
 * Runs an aura skill that, once Spine event "1" calls ActivateRot, damages and slows the targets
 * reached through ActivateTheFirstAffecter and damages the caster once per tick. Ticks come one
 * second apart for rotDuration whole-second steps. GetSkillStatsOnLevel loads the self damage,
 * slow and duration for the level. Event "2" calls OnFinishCastingSkill. Death stops the particles
 * and sound.
 */
using System.Collections;
using UnityEngine;

namespace Gameplay
{
  /// <summary>
  /// Mùi tử thi lan tỏa -> 
  /// làm chậm kẻ thù, 
  /// gây sát thương mỗi giây cho kẻ thù và bản thân.
  /// </summary>
  public class PudgeRot : HeroSkillDamage
  {
    [Space(20)]
    [Header("Skill Database")]
    [SerializeField]
    private PairValueConfig slowEffectData;
    [SerializeField]
    private SingleValueConfig skillDurationData;
    public float rotDuration;
    IEnumerator rotCoroutine;
    #region Visual

    [Header("Effect Visual")]
    [SerializeField]
    private ParticleSystem effectRot;
    #endregion

    #region Sound Effect
    [Header("Sound Effect")]
    [SerializeField]
    private AudioSource audio_Rot;
    #endregion

    [Space(20)]
    [SerializeField]
    SSkillDamages damageSelf;
    [SerializeField]
    SStatEffect slowEffect;

    public override void GetSkillStatsOnLevel(int level)
    {
      base.GetSkillStatsOnLevel(level);
      // The self damage uses the same level value as the skill damage.
      damageSelf.value = damageData.GetIndexValue(level);
      slowEffect.value = slowEffectData.GetValueAndDurationStats(level).value;
      slowEffect.duration = slowEffectData.GetValueAndDurationStats(level).duration;
      // Read as a count of one-second ticks by DoRotCoroutine.
      rotDuration = skillDurationData.GetIndexValue(level);
    }

    public override void OnTriggerSkill()
    {
      // trigger khi skill đã sẵn sàng.
      // và khi state của hero hiện tại là đang ở trạng thái cho phép casting skill.
      if (!IsAvailable())
        return;

      // Unlike the auto-mode-only flip in other skills, this skill always turns the caster.
      FlipRotationOnCast();

      controller.ToCastingState(this);

      SetAnimation();

      StartCooldown();
    }

    /// <summary>
    /// làm chậm đối tượng
    /// </summary>
    /// <param name="affectReceiver"></param>
    public override void AffectOnTarget(ISkillAffectReceiver affectReceiver)
    {
      // Every receiver is damaged and slowed, whatever its character type.
      affectReceiver.GetDamaged(skillDamages);
      affectReceiver.GetDebuffs(slowEffect);
      affectReceiver.ShowMeleeHitFx();
    }

    public void ActivateRot()
    {
      rotCoroutine = DoRotCoroutine();
      StartCoroutine(rotCoroutine);
    }

    IEnumerator DoRotCoroutine()
    {
      effectRot.Play();

      SoundManager.PlaySound(audio_Rot);

      // Each tick hits the targets and the caster before waiting. With rotDuration 3.5 the loop
      // runs at 3.5, 2.5, 1.5 and 0.5, giving 4 ticks.
      float duration = rotDuration;
      while (duration > 0)
      {
        ActivateTheFirstAffecter();
        statManager.GetDamaged(damageSelf);
        yield return CommonStaticFields.WaitForSeconds(1);
        duration--;
      }

      effectRot.Stop();
      StopRotCoroutine();
    }

    void StopRotCoroutine()
    {
      if (rotCoroutine != null)
      {
        StopCoroutine(rotCoroutine);
        SoundManager.StopSound(audio_Rot);
      }
    }

    /// <summary>
    /// Does not call the base handler; it only stops the particles and the sound.
    /// </summary>
    protected override void HandleOnCharacterDie()
    {
      effectRot.Stop();
      StopRotCoroutine();
    }

    #region Editor Auto Events
    protected override void EntryAtk_Event(Spine.TrackEntry trackEntry, Spine.Event e)
    {
      switch (e.Data.Name)
      {
        case "1":
          ActivateRot();
          break;
        case "2":
          OnFinishCastingSkill();
          break;
      }
    }
    #endregion

  }
}

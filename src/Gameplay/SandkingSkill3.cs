/*
 * Ultimate that pulses damage and a slow timeToDamage times, delayEachDamage seconds apart, under
 * a dark screen that lasts the whole run. Level config sets the pulse count and the slow's value
 * and duration, and the total damage is split evenly across the pulses. ActivateRot is reached
 * from both the "1" animation event and OnFinishCastingSkill; the null check on rotCoroutine turns
 * the later call into a no-op while pulses are running. Each pulse also replays the ultimate FX,
 * and death stops the pulses.
 */
namespace Gameplay {
  using System.Collections;
  using UnityEngine;

  public class SandkingSkill3 : HeroSkillDamage {
    [SerializeField] SingleValueConfig damageCountData;
    [SerializeField] PairValueConfig slowEffectData;

    IEnumerator rotCoroutine;
    [SerializeField] AudioSource audio_Ulti;
    [SerializeField] SpineEffectAnimationEventTrigger fx_Ulti;
    [SerializeField] SStatEffect slowEffect = new SStatEffect();
    [SerializeField] int timeToDamage = 3;
    [SerializeField] float delayEachDamage = 2;
    [SerializeField] SDarkScreenEffect darkEffect = new SDarkScreenEffect();

    protected override void Start() {
      base.Start();
      fx_Ulti.Init(false);
    }

    public override void GetSkillStatsOnLevel(int level) {
      base.GetSkillStatsOnLevel(level);
      slowEffect.duration = slowEffectData.GetValueAndDurationStats(level).duration;
      slowEffect.value = slowEffectData.GetValueAndDurationStats(level).value;
      // The pulse count is the config value truncated to an integer.
      timeToDamage = (int)damageCountData.GetIndexValue(level);
    }

    protected override void HandleOnStatsChanged(ECharacterStat statType) {
      switch (statType) {
        case ECharacterStat.MagicDamages:
        case ECharacterStat.CritRate:
        case ECharacterStat.CritDamage:
          // A level total of 300 over 3 pulses gives 100 per pulse before stat scaling.
          skillDamages.value = damageData.GetIndexValue(skillLevel) / timeToDamage;
          skillDamages = statManager.GetSkillDamageStruct(skillDamages);
          break;
      }
    }

    public override void OnTriggerSkill() {
      // Facing is flipped toward the target only in auto mode.
      if (controller.isAutoMode) {
        FlipRotationOnCast();
      }

      controller.ToCastingState(this);
      SetAnimation();
      StartCooldown();
      SoundManager.PlaySound(audio_Ulti);
    }

    public override void AffectOnTarget(ISkillAffectReceiver affectReceiver) {
      affectReceiver.GetDamaged(skillDamages);
      affectReceiver.GetDebuffs(slowEffect);
      affectReceiver.ShowMeleeHitFx();
    }

    public override void OnFinishCastingSkill() {
      base.OnFinishCastingSkill();
      ActivateRot();
    }

    public override void ActivateTheFirstAffecter() {
      // The base affecter runs first, then the FX plays for this pulse.
      base.ActivateTheFirstAffecter();
      fx_Ulti.SetAnimation(true, "animation", false);
    }

    void ActivateRot() {
      if (rotCoroutine != null) {
        return;
      }
      rotCoroutine = DoRotCoroutine();
      StartCoroutine(rotCoroutine);
    }

    IEnumerator DoRotCoroutine() {
      int damagedTime = timeToDamage;
      // 3 pulses at 2 s give a 6 s dark screen.
      darkEffect.darkDuration = damagedTime * delayEachDamage;
      GameplayEffector.ShowDarkScreenEffect(darkEffect);
      // The first pulse lands at once: with 3 pulses at 2 s they land at 0, 2 and 4 s, and the
      // coroutine ends at 6 s.
      while (damagedTime > 0) {
        ActivateTheFirstAffecter();
        yield return CommonStaticFields.WaitForSeconds(delayEachDamage);
        --damagedTime;
      }
      // Clearing the handle lets the next cast start a new run of pulses.
      StopRotCoroutine();
    }

    void StopRotCoroutine() {
      if (rotCoroutine != null) {
        StopCoroutine(rotCoroutine);
        rotCoroutine = null;
      }
    }

    protected override void HandleOnCharacterDie() {
      base.HandleOnCharacterDie();
      StopRotCoroutine();
    }

    protected override void EntryAtk_Event(Spine.TrackEntry trackEntry, Spine.Event e) {
      switch (e.data.name) {
        case "1":
          ActivateRot();
          break;

        case "2":
          OnFinishCastingSkill();
          break;
      }
    }
  }
}

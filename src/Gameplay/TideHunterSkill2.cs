/*
 * Frontal slam: the cast shows a dark screen and plays the animation. When the first affecter
 * fires, the FX is placed 7.7 units ahead of the hero and 0.5 below and played, then the base
 * affecter runs and the sound plays. Receivers take damage, a physical damage debuff sized per
 * level, and melee hit FX. On death the FX is parented back to this object.
 */
namespace Gameplay {
  using UnityEngine;

  public class TideHunterSkill2 : HeroSkillDamage {
    [SerializeField] PairValueConfig physicDamageDebuffsData;
    [SerializeField] SpineEffectAnimationEventTrigger fx_Skill2;
    [SerializeField] AudioSource audio_Pish;
    [SerializeField] SStatEffect minusDamage = new SStatEffect();

    [Header("Effect Visual")]
    [SerializeField] SDarkScreenEffect darkSceenEffect = new SDarkScreenEffect();

    protected override void Start() {
      base.Start();
      fx_Skill2.Init(null, false);
    }

    public override void GetSkillStatsOnLevel(int level) {
      base.GetSkillStatsOnLevel(level);
      minusDamage.value = physicDamageDebuffsData.GetValueAndDurationStats(level).value;
      minusDamage.duration = physicDamageDebuffsData.GetValueAndDurationStats(level).duration;
    }

    public override void OnTriggerSkill() {
      if (!IsAvailable()) {
        return;
      }

      FlipRotationOnCast();
      controller.ToCastingState(this);
      SetAnimation();
      GameplayEffector.ShowDarkScreenEffect(darkSceenEffect);
      StartCooldown();
    }

    public override void AffectOnTarget(ISkillAffectReceiver affectReceiver) {
      affectReceiver.GetDamaged(skillDamages);
      affectReceiver.GetDebuffs(minusDamage);
      affectReceiver.ShowMeleeHitFx();
    }

    public override void ActivateTheFirstAffecter() {
      // A hero at x=10 facing left (negative scale) gets the FX at x=2.3, 0.5 below its y.
      fx_Skill2.position = trans.position + new Vector3(7.7f * Mathf.Sign(trans.localScale.x), -.5f, 0);
      fx_Skill2.SetAnimation(true, "animation", false);
      // The FX is placed and started before the base affecter applies the hits.
      base.ActivateTheFirstAffecter();
      SoundManager.PlaySound(audio_Pish);
    }

    protected override void HandleOnCharacterDie() {
      base.HandleOnCharacterDie();
      fx_Skill2.SetParent(transform);
    }
  }
}

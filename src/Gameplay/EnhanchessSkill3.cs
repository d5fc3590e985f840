/*
 * Ultimate that hits each receiver with damage, then a stun, then melee hit FX; only the stun
 * duration depends on the level. The cast sound plays at trigger. The animation's "1" event plays
 * a vision effect initialised against the main camera, and "2" ends the cast.
 */
namespace Gameplay {
  using UnityEngine;

  public class EnhanchessSkill3 : HeroSkillDamage {
    [SerializeField] SingleValueConfig stunData;
    [SerializeField] SpineEffectAnimationEventTrigger fx_Ulti;
    [SerializeField] AudioSource audio_Cast;
    [SerializeField] SBadEffect stunEffect = new SBadEffect();

    protected override void InitSkill() {
      base.InitSkill();
      fx_Ulti.Init(Camera.main.transform, false);
      // This zeroes local x and y while keeping the current z, which centres the effect in its
      // parent space without changing its depth.
      fx_Ulti.transform.localPosition = new Vector3(0, 0, fx_Ulti.transform.localPosition.z);
    }

    public override void GetSkillStatsOnLevel(int level) {
      base.GetSkillStatsOnLevel(level);
      // Only the duration comes from level config; every other stun field keeps its inspector
      // value.
      stunEffect.duration = stunData.GetIndexValue(level);
    }

    public override void OnTriggerSkill() {
      if (!IsAvailable()) {
        return;
      }

      FlipRotationOnCast();
      controller.ToCastingState(this);
      StartCooldown();
      SetAnimation();
      SoundManager.PlaySound(audio_Cast);
    }

    public override void AffectOnTarget(ISkillAffectReceiver affectReceiver) {
      // Damage is applied before the stun, and hit FX come last.
      affectReceiver.GetDamaged(skillDamages);
      affectReceiver.GetBadEffect(stunEffect);
      affectReceiver.ShowMeleeHitFx();
    }

    void ActivateEffectVision() {
      fx_Ulti.SetAnimation(true, "animation", false);
    }

    protected override void EntryAtk_Event(Spine.TrackEntry trackEntry, Spine.Event e) {
      switch (e.data.name) {
        case "1":
          ActivateEffectVision();
          break;

        case "2":
          OnFinishCastingSkill();
          break;
      }
    }
  }
}

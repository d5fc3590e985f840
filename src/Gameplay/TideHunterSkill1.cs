/*
 * Projectile skill that launches one reused bullet from shotPoint when ActivateTheFirstAffecter
 * runs. Each receiver takes damage plus a slow and an armour-reduction debuff, both sized per
 * level from config. The bullet is given a null parent at Awake.
 */
namespace Gameplay {
  using UnityEngine;

  public class TideHunterSkill1 : HeroSkillDamage {
    [SerializeField] PairValueConfig slowEffectData;
    [SerializeField] PairValueConfig armorDebuffsData;
    [SerializeField] HorizontalMoveVelocity bullet;
    [SerializeField] Transform shotPoint;
    [SerializeField] AudioSource audio_Spit;
    [Space(10)]
    [SerializeField] float bulletSpeed = 25f;
    [SerializeField] float bulletLifeTime = 3f;
    [SerializeField] SStatEffect slowEffect = new SStatEffect();
    [SerializeField] SStatEffect minusArmorEffect = new SStatEffect();

    void Awake() {
      bullet.SetParent(null);
    }

    public override void GetSkillStatsOnLevel(int level) {
      base.GetSkillStatsOnLevel(level);
      slowEffect.duration = slowEffectData.GetValueAndDurationStats(level).duration;
      slowEffect.value = slowEffectData.GetValueAndDurationStats(level).value;
      minusArmorEffect.value = armorDebuffsData.GetValueAndDurationStats(level).value;
      minusArmorEffect.duration = armorDebuffsData.GetValueAndDurationStats(level).duration;
    }

    public override void OnTriggerSkill() {
      if (!IsAvailable()) {
        return;
      }

      FlipRotationOnCast();
      controller.ToCastingState(this);
      SetAnimation();
      StartCooldown();
      // The spit sound plays at trigger, not when the bullet launches.
      SoundManager.PlaySound(audio_Spit);
    }

    public override void AffectOnTarget(ISkillAffectReceiver affectReceiver) {
      affectReceiver.GetDamaged(skillDamages);
      affectReceiver.GetDebuffs(slowEffect);
      // The slow is applied before the armour debuff.
      affectReceiver.GetDebuffs(minusArmorEffect);
    }

    public override void ActivateTheFirstAffecter() {
      // The direction argument is the raw x scale, so its magnitude as well as its sign follows
      // the hero's scale.
      bullet.SetMoveFromPosition(shotPoint.position, trans.localScale.x, bulletSpeed, bulletLifeTime);
    }
  }
}

/*
 * Adds a silence to the base damage skill. The level sets the silence duration, each target gets
 * the base effect and then the silence, and activation also plays the scream particles and the
 * main sound.
 */
using UnityEngine;

namespace Gameplay
{
  public class QueenAghastScream : HeroSkillDamage
  {
    [SerializeField]
    private SingleValueConfig silentEffectData;
    [SerializeField]
    private ParticleSystem fxScream;

    [SerializeField]
    SBadEffect silentEffect;

    public override void GetSkillStatsOnLevel(int level)
    {
      base.GetSkillStatsOnLevel(level);
      // Only the duration depends on the level; the other silence fields come from the Inspector.
      silentEffect.duration = silentEffectData.GetIndexValue(level);
    }

    public override void AffectOnTarget(ISkillAffectReceiver affectReceiver)
    {
      base.AffectOnTarget(affectReceiver);
      affectReceiver.GetBadEffect(silentEffect);
    }

    public override void ActivateTheFirstAffecter()
    {
      base.ActivateTheFirstAffecter();
      fxScream.Play();
      PlayMainSfxSound();
    }
  }
}

/*
 * A melee normal attack that deactivates its first affect sender after each damage pass. Only when
 * damage was dealt does it steal life, play a hit sound and play the hit particles.
 */
using UnityEngine;

namespace Gameplay
{
  public class SantaNormalAttack : NormalMeleeAttack
  {
    [SerializeField]
    ParticleSystem fxHit;
    
    public override void OnFinishCausingDamage()
    {
      DeactivateTheFirstAffecter();
      if (totalCausedDamage > 0)
      {
        statManager.StealLifeOnCausedDamage(totalCausedDamage);
        MakeHitTargetSound();
        totalCausedDamage = 0;
        fxHit.Play();
      }
    }
  }
}

/*
 * A ranged normal attack that also applies QueenPoison's effect to each target. After each damage
 * pass it steals life, shakes the screen and plays the next sound in a rotating set of hit sounds.
 */
using UnityEngine;

namespace Gameplay
{
  public class QueenNormalAttack : NormalRangeAttack
  {
    [SerializeField]
    private QueenPoison passive;
    [SerializeField]
    private AudioSource[] audio_OnHit;
    int audio_OnHit_Index;
    /// <summary>
    /// Reading this advances the index cyclically. With 3 sounds it returns 1, 2, 0, 1, and so on,
    /// so each read has a side effect.
    /// </summary>
    public int Audio_OnHit_Index
    {
      get
      {
        audio_OnHit_Index = (audio_OnHit_Index + 1) % audio_OnHit.Length;
        return audio_OnHit_Index;
      }
    }
    public override void AffectOnTarget(ISkillAffectReceiver affectReceiver)
    {
      base.AffectOnTarget(affectReceiver);
      passive.AffectOnTarget(affectReceiver);
    }

    /// <summary>
    /// Khi đánh xong thì nhả hút máu là vừa
    /// </summary>
    public override void OnFinishCausingDamage()
    {
      if (totalCausedDamage > 0)
      {
        statManager.StealLifeOnCausedDamage(totalCausedDamage);
        GameplayEffector.ShakeScreen(shakeOnHit);
        // Reset so that the next attack's total starts from zero.
        totalCausedDamage = 0;
        SoundManager.PlaySound(audio_OnHit[Audio_OnHit_Index]);
      }
    }
  }
}

/*
 * Splits the skill damage into numberOnHit hits spaced delayEachHit seconds apart, and each hit
 * also stuns. Spine event "1" calls StartMultiPunch, which places the detached scream effect and
 * schedules ActivateTheFirstAffecter with InvokeRepeating. currentHit counts down and cancels the
 * repeat at zero. HandleOnStatsChanged rebuilds the per-hit damage when a damage stat changes. An
 * interrupted cast and death both cancel the remaining hits.
 */
using UnityEngine;

namespace Gameplay
{
  public class QueenHellScream : HeroSkillDamage
  {
    [SerializeField]
    private SingleValueConfig stunEffectData;
    [SerializeField]
    private ParticleSystem fxScream;
    [SerializeField]
    Transform screamPos;
    /// <summary>
    /// The number of hits still to deal in the current scream.
    /// </summary>
    int currentHit;

    [SerializeField]
    SBadEffect stunEffect;
    [SerializeField]
    SDarkScreenEffect darkScreenEffect;
    /// <summary>
    /// With the defaults (10 hits, 0.2 s apart) the last hit lands 1.8 s after the first.
    /// </summary>
    [SerializeField]
    int numberOnHit = 10;
    [SerializeField]
    float delayEachHit = 0.2f;

    protected override void Start()
    {
      base.Start();
      // Detached from the caster so that the effect stays where it was placed; it is reattached on
      // death.
      fxScream.transform.SetParent(null);
    }

    public override void GetSkillStatsOnLevel(int level)
    {
      base.GetSkillStatsOnLevel(level);
      stunEffect.duration = stunEffectData.GetIndexValue(level);
    }

    protected override void HandleOnStatsChanged(ECharacterStat statType)
    {
      switch (statType)
      {
        // The full level damage goes through the stat manager and is then divided per hit. For
        // example, a total of 500 over 10 hits gives 50 per hit.
        case ECharacterStat.PhysicDamages:
          if (skillDamages.type == DamagesType.Physic)
          {
            skillDamages.value = damageData.GetIndexValue(skillLevel);
            skillDamages = statManager.GetSkillDamageStruct(skillDamages);
            skillDamages.value /= numberOnHit;
          }
          break;
        case ECharacterStat.MagicDamages:
          if (skillDamages.type == DamagesType.Magic)
          {
            skillDamages.value = damageData.GetIndexValue(skillLevel);
            skillDamages = statManager.GetSkillDamageStruct(skillDamages);
            skillDamages.value /= numberOnHit;
          }
          break;
        // Crit changes recompute the crit fields on the current per-hit value without dividing it
        // again.
        case ECharacterStat.CritRate:
        case ECharacterStat.CritDamage:
          skillDamages = statManager.GetCritDamageStruct(skillDamages);
          break;
      }
    }

    public override void AffectOnTarget(ISkillAffectReceiver affectReceiver)
    {
      base.AffectOnTarget(affectReceiver);
      affectReceiver.GetBadEffect(stunEffect);
    }

    protected override void SetAnimation()
    {
      base.SetAnimation();
      // The screen darkens when the cast animation starts.
      GameplayEffector.ShowDarkScreenEffect(darkScreenEffect);
    }

    #region Editor Auto Events
    protected override void EntryAtk_Event(Spine.TrackEntry trackEntry, Spine.Event e)
    {
      switch (e.Data.Name)
      {
        case "1":
          StartMultiPunch();
          break;
        case "2":
          OnFinishCastingSkill();
          break;
      }
    }
    #endregion

    void StartMultiPunch()
    {
      currentHit = numberOnHit;
      fxScream.transform.position = screamPos.position;
      // Scales x by controller.Direction so that the effect faces the caster's way.
      fxScream.transform.localScale = new Vector3(controller.Direction , 1, 1);
      fxScream.Play();
      PlayMainSfxSound();
      // The delay of 0 makes the first hit immediate.
      InvokeRepeating("ActivateTheFirstAffecter", 0, delayEachHit);
    }

    public override void ActivateTheFirstAffecter()
    {
      base.ActivateTheFirstAffecter();
      currentHit--;
      // Cancels the repeat right after the numberOnHit-th hit.
      if (currentHit == 0)
        CancelInvoke("ActivateTheFirstAffecter");
    }

    public override void OnBreakCastingSkill()
    {
      base.OnBreakCastingSkill();
      CancelInvoke("ActivateTheFirstAffecter");
    }

    protected override void HandleOnCharacterDie()
    {
      CancelInvoke("ActivateTheFirstAffecter");
      base.HandleOnCharacterDie();
      fxScream.transform.SetParent(transform);
    }
  }
}

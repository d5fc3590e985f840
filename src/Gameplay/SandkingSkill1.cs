/*
 * Burrow skill: the hero becomes untargetable, its MecanimBox is turned off, and it slides forward
 * underground before surfacing. OnTriggerSkill starts DoHideBodyCoroutine, which plays the dive
 * clip. Event "1" starts the slide, the dark screen, the hiding FX and the first affecter. After
 * hidingTime the speed is zeroed and the rise clip plays. Event "2" ends the cast and restores
 * targetability. Receivers take damage, a stun and a knock.
 */
namespace Gameplay {
  using System.Collections;
  using UnityEngine;

  public class SandkingSkill1 : HeroSkillDamage {
    [SerializeField] SingleValueConfig stunData;
    [SerializeField] SpineEffectAnimationEventTrigger fxHiding;
    [SerializeField] SBadEffect stunEffect = new SBadEffect();
    [SerializeField] SKnockEffect knockEffect = new SKnockEffect();
    [SerializeField] float speedOnHiding = 4f;
    [SerializeField] float hidingTime = 2f;
    [SerializeField] AudioSource audio_Hiding;
    string skill1DownClip = "Skill11";
    string skill1UpClip = "Skill12";
    [SerializeField] SDarkScreenEffect darkEffect = new SDarkScreenEffect();

    protected override void Start() {
      base.Start();
      fxHiding.Init(null, false);
    }

    public override void GetSkillStatsOnLevel(int level) {
      base.GetSkillStatsOnLevel(level);
      stunEffect.duration = stunData.GetIndexValue(level);
    }

    public override void OnTriggerSkill() {
      FlipRotationOnCast();
      controller.ToCastingState(this);
      StartCooldown();
      StartCoroutine(DoHideBodyCoroutine());
    }

    public override void AffectOnTarget(ISkillAffectReceiver affectReceiver) {
      affectReceiver.GetDamaged(skillDamages);
      affectReceiver.GetBadEffect(stunEffect);
      affectReceiver.GetKnocked(knockEffect);
      affectReceiver.ShowMeleeHitFx();
    }

    protected override void HandleOnCharacterDie() {
      base.HandleOnCharacterDie();
      // Stopping the coroutines means a hero who dies while hidden does not get the later speed
      // reset or the rise animation.
      StopAllCoroutines();
    }

    IEnumerator DoHideBodyCoroutine() {
      SetAnimation();
      // Targetability and MecanimBox stay off until OnFinishCastingSkill turns them back on.
      controller.IsTargetable = false;
      components.MecanimBox.enabled = false;
      SoundManager.PlaySound(audio_Hiding);
      yield return CommonStaticFields.WaitForSeconds(hidingTime);
      // Movement stops before the rise clip starts.
      controller.DirectionSpeed = 0;
      SetRaiseAnimation();
    }

    void StartHiding() {
      // Facing left with speedOnHiding 4 gives a negative x scale, so the direction speed is -4.
      controller.DirectionSpeed = Mathf.Sign(trans.localScale.x) * speedOnHiding;
      GameplayEffector.ShowDarkScreenEffect(darkEffect);
      // The FX copies the hero's position and scale, so it sits on the hero and is mirrored with
      // it.
      fxHiding.position = trans.position;
      fxHiding.localScale = trans.localScale;
      fxHiding.SetAnimation(true, "animation", false);
      ActivateTheFirstAffecter();
    }

    public override void OnFinishCastingSkill() {
      // Targetability and the box are restored and the affecter is deactivated before the base
      // class ends the cast.
      controller.IsTargetable = true;
      components.MecanimBox.enabled = true;
      DeactivateTheFirstAffecter();
      base.OnFinishCastingSkill();
    }

    protected override void SetAnimation() {
      Spine.TrackEntry entryAtk = controller.SetAnimation(skill1DownClip, AnimationType.Attack, false);
      entryAtk.Event += EntryAtk_Event;
    }

    /// <summary>
    /// Both clips share EntryAtk_Event, so a "1" event on either one starts hiding and a "2" event
    /// on either one ends the cast.
    /// </summary>
    protected void SetRaiseAnimation() {
      Spine.TrackEntry entryAtk = controller.SetAnimation(skill1UpClip, AnimationType.Attack, false);
      entryAtk.Event += EntryAtk_Event;
    }

    protected override void EntryAtk_Event(Spine.TrackEntry trackEntry, Spine.Event e) {
      switch (e.data.name) {
        case "1":
          StartHiding();
          break;

        case "2":
          OnFinishCastingSkill();
          break;
      }
    }
  }
}

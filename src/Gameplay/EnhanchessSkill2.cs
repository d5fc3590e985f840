/*
 * Throws three spears per cast, delayThrow seconds apart, starting at the animation's "1" event;
 * event "2" ends the cast. Each finished damage pass plays the next throw sound in round-robin
 * order.
 */
namespace Gameplay {
  using System.Collections;
  using UnityEngine;

  public class EnhanchessSkill2 : HeroSkillDamage {
    [SerializeField] float delayThrow = .5f;
    [SerializeField] AudioSource[] audio_Throw;
    int audioThrowIndex;

    public int AudioThrowIndex {
      get {
        // The index advances before it is returned, so with two clips the reads go 1, 0, 1, and so
        // on. The array needs at least one clip, because an empty array makes the modulo divide by
        // zero.
        audioThrowIndex = (audioThrowIndex + 1) % audio_Throw.Length;
        return audioThrowIndex;
      }
    }

    public override void OnTriggerSkill() {
      if (!IsAvailable()) {
        return;
      }

      FlipRotationOnCast();
      controller.ToCastingState(this);
      StartCooldown();
      SetAnimation();
    }

    void StartThrowTheSpears() {
      StartCoroutine(DoThrowTheSpearsCoroutine());
    }

    IEnumerator DoThrowTheSpearsCoroutine() {
      // With delayThrow 0.5 the throws land at 0, 0.5 and 1.0 s after the event. A wait also
      // follows the third throw before the coroutine ends.
      for (int i = 0; i < 3; ++i) {
        ActivateTheFirstAffecter();
        yield return CommonStaticFields.WaitForSeconds(delayThrow);
      }
    }

    public override void OnFinishCausingDamage() {
      base.OnFinishCausingDamage();
      SoundManager.PlaySound(audio_Throw[AudioThrowIndex]);
    }

    protected override void EntryAtk_Event(Spine.TrackEntry trackEntry, Spine.Event e) {
      switch (e.data.name) {
        case "1":
          StartThrowTheSpears();
          break;

        case "2":
          OnFinishCastingSkill();
          break;
      }
    }
  }
}

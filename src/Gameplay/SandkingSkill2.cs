/*
 * Channelled ray: after the start clip's "1" event, the hero loops an idle clip while
 * DoBurningEnemy fires the first affecter every delayCauseDamage seconds for channelRayDuration
 * seconds. It then stops the ray and finishes the cast. HandleOnStatsChanged spreads the total
 * damage across those ticks. Update scrolls the ray's texture every frame. Death stops the ray
 * effect, the sound and the coroutine.
 */
namespace Gameplay {
  using System.Collections;
  using UnityEngine;

  public class SandkingSkill2 : HeroSkillDamage {
    [SerializeField] SingleValueConfig durationData;

    IEnumerator channelRayCoroutine;
    [SerializeField] GameObject channelRayEffect;
    [SerializeField] MeshRenderer channelRenderer;

    [SerializeField] AudioSource audioChannelRay;
    float channelRayDuration = 3f;
    [SerializeField] float delayCauseDamage = .1f;

    [Header("Effect Visual")]
    string startChannelClip = "Skill21";
    string idleChannelClip = "Skill22";
    [SerializeField] float channelSpeed = 10f;

    protected override void InitSkill() {
      base.InitSkill();
      // Sorting is set in code so that the ray's mesh renderer sorts on the "Gameplay" layer at
      // order 455.
      channelRenderer.sortingLayerName = "Gameplay";
      channelRenderer.sortingOrder = 455;
    }

    public override void GetSkillStatsOnLevel(int level) {
      base.GetSkillStatsOnLevel(level);
      cooldown = cooldownData.GetIndexValue(level);
      // This value is the level total; HandleOnStatsChanged later replaces it with a per-tick
      // amount.
      skillDamages.value = damageData.GetIndexValue(level);
      channelRayDuration = durationData.GetIndexValue(level);
    }

    protected override void HandleOnStatsChanged(ECharacterStat statType) {
      switch (statType) {
        case ECharacterStat.MagicDamages:
        case ECharacterStat.CritRate:
        case ECharacterStat.CritDamage:
          skillDamages.value = damageData.GetIndexValue(skillLevel);
          skillDamages = statManager.GetSkillDamageStruct(skillDamages);
          // With a 3 s duration and 0.1 s ticks, the stat-adjusted value is divided by 30, so a
          // total of 600 becomes 20 per tick.
          skillDamages.value /= (channelRayDuration / delayCauseDamage);
          break;
      }
    }

    public override void Update() {
      // Reading Renderer.materials gives this renderer its own material instances. A channelSpeed
      // of 10 shifts the offset 10 units per second.
      channelRenderer.materials[0].mainTextureOffset += Vector2.right * channelSpeed * Time.deltaTime;
    }

    public override void OnTriggerSkill() {
      if (!isReady) {
        return;
      }

      FlipRotationOnCast();
      SetAnimation();
      controller.ToCastingState(this);
      StartCooldown();
    }

    protected override void HandleOnCharacterDie() {
      base.HandleOnCharacterDie();
      StopChannelCoroutine();
    }

    void StartChannelingARay() {
      // No event handler is attached to the looping idle clip, so only the start clip's events
      // matter.
      controller.SetAnimation(idleChannelClip, AnimationType.None, true);
      channelRayCoroutine = DoBurningEnemy();
      StartCoroutine(channelRayCoroutine);
      channelRayEffect.SetActive(true);
      SoundManager.PlaySound(audioChannelRay);
    }

    IEnumerator DoBurningEnemy() {
      float duration = channelRayDuration;
      // One WaitForSeconds instance is created per channel and reused for every tick.
      WaitForSeconds delay = new WaitForSeconds(delayCauseDamage);
      // The first tick fires at once; 3 s at 0.1 s gives roughly 30 ticks.
      while (duration > 0) {
        duration -= delayCauseDamage;
        ActivateTheFirstAffecter();
        yield return delay;
      }

      // The ray effect and its sound are stopped before the cast is finished.
      StopChannelCoroutine();
      OnFinishCastingSkill();
    }

    void StopChannelCoroutine() {
      channelRayEffect.SetActive(false);
      SoundManager.StopSound(audioChannelRay);
      if (channelRayCoroutine != null) {
        StopCoroutine(channelRayCoroutine);
        channelRayCoroutine = null;
      }
    }

    protected override void SetAnimation() {
      Spine.TrackEntry entryAtk = controller.SetAnimation(startChannelClip, AnimationType.Attack, false);
      entryAtk.Event += EntryAtk_Event;
    }

    protected override void EntryAtk_Event(Spine.TrackEntry trackEntry, Spine.Event e) {
      // Only "1" is handled; the cast ends from DoBurningEnemy, not from an animation event.
      switch (e.data.name) {
        case "1":
          StartChannelingARay();
          break;
      }
    }
  }
}

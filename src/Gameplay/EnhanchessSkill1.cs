/*
 * Summons a batch of henchmen, each randomly a dog or a pig, when the cast animation fires its "1"
 * event. Event "2" ends the cast. Start registers both prefabs as prototypes in the shared object
 * pool before any cast can spawn them. GetSkillStatsOnLevel reloads the cooldown, the batch size
 * and the henchman level from level config, replacing the inspector defaults. OnTriggerSkill
 * enters the casting state, plays the animation and starts the cooldown.
 */
namespace Gameplay {
  using UnityEngine;

  public class EnhanchessSkill1 : HeroSkill {
    [SerializeField] SingleValueConfig totalCreepData;
    [SerializeField] SingleValueConfig cooldownData;
    [SerializeField] SingleValueConfig levelCreepData;
    [SerializeField] GameObject pigPrefab;
    [SerializeField] GameObject dogPrefab;
    [SerializeField] AudioSource audio_Invoke;
    [SerializeField] int spawnEachTime = 2;
    [SerializeField] int creepLevel = 10;

    protected override void Start() {
      base.Start();
      // Each prefab must carry a GeneralPoolMember component, because that component is what gets
      // pushed as the pool prototype.
      GeneralObjectPool.Current.PushPrototype(dogPrefab.GetComponent<GeneralPoolMember>());
      GeneralObjectPool.Current.PushPrototype(pigPrefab.GetComponent<GeneralPoolMember>());
    }

    public override void GetSkillStatsOnLevel(int level) {
      base.GetSkillStatsOnLevel(level);
      cooldown = cooldownData.GetIndexValue(level);
      // The config value is truncated toward zero by the cast, so 2.9 gives a batch of 2 creeps.
      spawnEachTime = (int)totalCreepData.GetIndexValue(level);
      creepLevel = (int)levelCreepData.GetIndexValue(level);
    }

    public override void OnTriggerSkill() {
      if (!IsAvailable()) {
        return;
      }

      FlipRotationOnCast();
      controller.ToCastingState(this);
      SetAnimation();
      StartCooldown();
    }

    public override void ActivateTheFirstAffecter() {
      SpawnCreeps();
      SoundManager.PlaySound(audio_Invoke);
    }

    void SpawnCreeps() {
      Transform creep = null;
      for (int i = 0; i < spawnEachTime; ++i) {
        // The integer overload of Random.Range excludes its upper bound, so randomCreep is 0 or 1,
        // giving an even dog/pig split.
        int randomCreep = Random.Range(0, 2);
        if (randomCreep == 0) {
          creep = EnemyManager.Instance.SpawnHenchman(dogPrefab, CreepSystem.Models.CreepId.DogEnchantress, creepLevel).Trans;
        } else {
          creep = EnemyManager.Instance.SpawnHenchman(pigPrefab, CreepSystem.Models.CreepId.PigEnchantress, creepLevel).Trans;
        }
        // X is picked in -15..15 in world space rather than relative to the hero; only y follows
        // the hero, with ±0.7 jitter, and z is 0.
        creep.position = new Vector3(Random.Range(-15f, 15f), trans.position.y + Random.Range(-.7f, .7f), 0);
      }
    }

    protected virtual void SetAnimation() {
      Spine.TrackEntry entryAtk = controller.SetAnimation(CommonStaticFields.GetSkillAnim(skillNumber), AnimationType.Attack, false);
      // The handler is attached to the track entry returned for this cast, so events from this
      // animation reach EntryAtk_Event.
      entryAtk.Event += EntryAtk_Event;
    }

    protected virtual void EntryAtk_Event(Spine.TrackEntry trackEntry, Spine.Event e) {
      // Event names come from the Spine animation data; any name other than "1" or "2" is ignored.
      switch (e.data.name) {
        case "1":
          ActivateTheFirstAffecter();
          break;

        case "2":
          OnFinishCastingSkill();
          break;
      }
    }
  }
}

/*
 * Basic ranged attack that fires pooled bullets and lets extra presses queue follow-up shots.
 * Presses made while this attack is casting raise currentStackCount, capped at maxStackBuffer.
 * Event "1" launches the next bullet from the ring in the facing direction. Event "2" ends a shot:
 * a queued other skill is cast first, otherwise a stacked shot repeats through KeepAttack,
 * otherwise the cast finishes normally. Damage reported through ReportTakenDamage is summed and
 * turned into life steal and a screen shake once per pass in OnFinishCausingDamage.
 */
namespace Gameplay {
  using UnityEngine;

  public class NormalRangeAttack : HeroSkill {
    /// <summary>
    /// The bullets are reused as a fixed ring, so once the index wraps, the next shot relaunches a
    /// bullet that may still be flying.
    /// </summary>
    [SerializeField] protected HorizontalMoveVelocity[] bulletPool;
    protected int bulletIndex;
    [SerializeField] protected Transform shotPoint;
    [SerializeField] protected string[] strAtkName;
    protected int atkIndex;
    /// <summary>
    /// Counts the extra shots queued; the code keeps it within 0..maxStackBuffer.
    /// </summary>
    [SerializeField] protected int currentStackCount;
    /// <summary>
    /// Sums the damage reported between damage passes; OnFinishCausingDamage consumes it and resets
    /// it to 0.
    /// </summary>
    protected float totalCausedDamage;
    [Header("Sound Effect")]
    [SerializeField] protected AudioSource[] audio_Whoosh_Shot;
    protected int audio_Whoosh_Index;

    [Space(10)]
    [SerializeField] protected float bulletSpeed = 30f;
    [SerializeField] protected float bulletLifeTime = 0.3f;
    [SerializeField] protected SSkillDamages skillDamages = new SSkillDamages();
    [SerializeField] protected int maxStackBuffer = 1;
    [SerializeField] protected SShakeScreenEffect shakeOnHit = new SShakeScreenEffect();

    public string AtkClip {
      get {
        // Each read advances to the next clip name, so with two names the attacks alternate 1, 0,
        // 1, and so on.
        atkIndex = (atkIndex + 1) % strAtkName.Length;
        return strAtkName[atkIndex];
      }
    }

    public int Audio_Whoosh_Index {
      get {
        audio_Whoosh_Index = (audio_Whoosh_Index + 1) % audio_Whoosh_Shot.Length;
        return audio_Whoosh_Index;
      }
    }

    public int BulletIndex {
      get {
        // The same round-robin as AtkClip: with 4 bullets the shots use indices 1, 2, 3, 0, 1, and
        // so on.
        bulletIndex = (bulletIndex + 1) % bulletPool.Length;
        return bulletIndex;
      }
    }

    void Awake() {
      InitArrows();
    }

    protected virtual void InitArrows() {
      // Each bullet is given a null parent here and is handed back to this transform in
      // HandleOnCharacterDie.
      foreach (HorizontalMoveVelocity arrow in bulletPool) {
        arrow.SetParent(null);
      }
    }

    protected override void InitStructDamages() {
      skillDamages.characterSource = components.HeroStatsManager;
      skillDamages.skillSource = this;
      HandleOnStatsChanged(ECharacterStat.PhysicDamages);
    }

    protected override void HandleOnStatsChanged(ECharacterStat statType) {
      switch (statType) {
        // Only physical damage and crit stats trigger a rebuild. The value is set to 0 and the
        // struct is replaced with the one the stat manager returns.
        case ECharacterStat.PhysicDamages:
        case ECharacterStat.CritRate:
        case ECharacterStat.CritDamage:
          skillDamages.value = 0;
          skillDamages = statManager.GetSkillDamageStruct(skillDamages);
          break;
      }
    }

    void KeepAttack() {
      controller.FlipRotationWithInput();
      controller.ToCastingState(this);
      SetAnimation();
      --currentStackCount;
      StartCooldown();
    }

    public override void OnTriggerController() {
      // A ready attack starts a new cast through the controller. If this attack is already
      // casting, the press only queues one more shot.
      if (isReady) {
        controller.OnPointerDownSkill(0);
      } else if (skillManager.IsCastingThisSkill(this)) {
        // With maxStackBuffer 1, the stack goes 0 to 1, and further presses leave it at 1.
        currentStackCount = Mathf.Clamp(currentStackCount + 1, 0, maxStackBuffer);
      }
    }

    public override bool IsAvailable() {
      // Availability never blocks the basic attack; readiness is checked through isReady in
      // OnTriggerSkill and OnFinishCastingSkill instead.
      return true;
    }

    public override void OnTriggerSkill() {
      // When the attack is not ready, the pending next skill is cleared and the controller is told
      // that casting of slot 0 is done, without playing anything.
      if (!isReady) {
        skillManager.TheNextCastingSkill = null;
        controller.OnDoneCastSomeSkill(0);
        return;
      }

      // Facing is flipped toward the target only in auto mode.
      if (controller.isAutoMode) {
        FlipRotationOnCast();
      }

      controller.ToCastingState(this);
      SetAnimation();
      StartCooldown();
    }

    public override void OnFinishCastingSkill() {
      if (skillManager.TheNextCastingSkill != null) {
        skillManager.CastSelectedSkill();
      } else {
        // A stacked shot repeats only when the cooldown is ready. If it is not, the cast ends
        // through the base class and currentStackCount keeps its value.
        if (currentStackCount > 0 && isReady) {
          KeepAttack();
        } else {
          base.OnFinishCastingSkill();
        }
      }
    }

    public override void OnBreakCastingSkill() {
      base.OnBreakCastingSkill();
      // An interrupted cast drops every queued shot.
      currentStackCount = 0;
    }

    public override void AffectOnTarget(ISkillAffectReceiver affectReceiver) {
      affectReceiver.GetDamaged(skillDamages);
      affectReceiver.ShowMeleeHitFx();
    }

    public override void ReportTakenDamage(float value) {
      totalCausedDamage += value;
    }

    public override void OnFinishCausingDamage() {
      // The shake and life steal happen only when some damage landed in this pass.
      if (totalCausedDamage > 0) {
        statManager.StealLifeOnCausedDamage(totalCausedDamage);
        GameplayEffector.ShakeScreen(shakeOnHit);
        totalCausedDamage = 0;
      }
    }

    public override void OnPointerDownSkill(int skillID) {
      // Slot 0 is this attack, so the press queues a shot. Any other ID selects that skill, casts
      // it at once and drops the queued shots.
      if (skillID == 0) {
        currentStackCount = Mathf.Clamp(currentStackCount + 1, 0, maxStackBuffer);
      } else {
        skillManager.SelectSkillWithID(skillID);
        skillManager.CastSelectedSkill();
        currentStackCount = 0;
      }
    }

    public override void ActivateTheFirstAffecter() {
      // The sign of the x scale gives ±1, so the bullet travels in the direction the hero faces.
      bulletPool[BulletIndex].SetMoveFromPosition(shotPoint.position, Mathf.Sign(trans.localScale.x), bulletSpeed, bulletLifeTime);
      SoundManager.PlaySound(audio_Whoosh_Shot[Audio_Whoosh_Index]);
    }

    protected override void HandleOnCharacterDie() {
      base.HandleOnCharacterDie();
      foreach (HorizontalMoveVelocity arrow in bulletPool) {
        arrow.SetParent(transform);
      }
    }

    protected virtual void SetAnimation() {
      Spine.TrackEntry entryAtk = controller.SetAnimation(AtkClip, AnimationType.Attack, false);
      entryAtk.Event += EntryAtk_Event;
    }

    protected virtual void EntryAtk_Event(Spine.TrackEntry trackEntry, Spine.Event e) {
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

/*
 * Throws a hook straight out along the caster's local x axis, pulls an enemy it hits toward the
 * caster, then reels the hook back in. OnTriggerSkill plays the throw clip. That clip's Spine
 * event "1" calls ActivateTheFirstAffecter, which starts the DoThrowTheHook coroutine. While the
 * coroutine moves hookTrans, Update copies the hook's local x into ChainLength every frame, so the
 * chain mesh stretches with it. A hit on an enemy sets pullEnemy, which ends the outward phase
 * early. StopThrowHookCoroutine hides the hook, chain and collider, and it is shared by the normal
 * end, an interrupted cast, death and gameplay events.
 */
using System.Collections;
using UnityEngine;

namespace Gameplay
{
  /// <summary>
  /// Bao gồm cả chuỗi và móc chuỗi.
  /// </summary>
  public class PudgeMeatHook : HeroSkillDamage
  {
    [SerializeField]
    private MeshRenderer chainMesh;
    [SerializeField]
    private Transform chainTransform;
    [SerializeField]
    private Transform hookTrans;
    /// <summary>
    /// Kẻ thù đầu tiên bị móc vào.
    /// </summary>
    /// <value>The pull enemy.</value>
    ISkillAffectReceiver pullEnemy;
    #region Hook
    /// <summary>
    /// Keeps the running throw coroutine so that StopThrowHookCoroutine can stop it from any of its
    /// callers; it stays null until the first throw.
    /// </summary>
    IEnumerator throwHookCoroutine;
    /// <summary>
    /// Taken from the first affect sender in Start. It is enabled only during the outward phase, so
    /// targets are hit only while the hook travels out.
    /// </summary>
    BoxCollider2D hookCollider;

    /// <summary>
    /// The pull settings; desPosition is rewritten on every enemy hit before they are passed to
    /// GetPulled.
    /// </summary>
    [Space(30)]
    [SerializeField]
    SPullEffect structPull;
    #endregion

    #region Sound Effect
    [Header("Sound Effect")]
    [SerializeField]
    private AudioSource audio_Chain;
    [SerializeField]
    private AudioSource audio_End;

    [SerializeField]
    private AudioSource audio_OnHit;
    #endregion

    #region Animation
    /// <summary>
    /// Speed in units per second along the hook's own x axis, used both outward and on the way
    /// back.
    /// </summary>
    [SerializeField]
    float throwSpeed = 10;
    string hookThrowClip = "Skill11";
    string hookIdleClip = "Skill12";
    string hookPullClip = "Skill13";
    #endregion


    /// <summary>
    /// Sets the length of the chain.
    /// </summary>
    /// <value>The length of the chain.</value>
    public float ChainLength
    {
      // Puts the hook at the tip, value units along local x. The chain is centred halfway to the
      // hook, scaled to the full length, and its texture tiles once per unit. For example, value 4
      // gives a chain centre of 2, an x scale of -4 and a tiling of 4.
      set
      {
        hookTrans.localPosition = new Vector3(value, 0, 0);

        chainTransform.localPosition = new Vector3(value / 2, chainTransform.localPosition.y, 0);
        chainTransform.localScale = new Vector3(-value, chainTransform.localScale.y, 1);
        chainMesh.materials[0].mainTextureScale = new Vector2(value, 1);
      }
    }

    protected override void Start()
    {
      base.Start();
      // Needs affectSenders to hold at least one element with a BoxCollider2D when Start runs.
      hookCollider = affectSenders[0].GetComponent<BoxCollider2D>();

      chainMesh.sortingLayerName = "Gameplay";
      chainMesh.sortingOrder = 400;
    }

    /// <summary>
    /// Does not call the base Update.
    /// </summary>
    public override void Update()
    {
      // only update the length of chain visually
      UpdateChainVisual();
    }

    public override void OnTriggerSkill()
    {
      if (!IsAvailable())
        return;

      // Only auto mode turns the caster to face a target; in manual mode the current facing is
      // kept.
      if (controller.isAutoMode)
        FlipRotationOnCast();

      controller.ToCastingState(this);
      SetAnimation();

      // The cooldown starts when the cast begins, not when the hook comes back.
      StartCooldown();
    }

    /// <summary>
    /// Khi cái móc chạm đến dối tượng -> gán nó lại để... móc lôi kẻ thù lại.
    /// </summary>
    /// <param name="affectReceiver"></param>
    public override void AffectOnTarget(ISkillAffectReceiver affectReceiver)
    {
      // nếu là kẻ thù -> kéo
      if (affectReceiver.CharacterType == ECharacterType.Enemy)
      {
        // Enemies are damaged and pulled, and pullEnemy is set, which stops the outward loop of
        // DoThrowTheHook. Every other character type is only damaged.
        affectReceiver.GetDamaged(skillDamages);
        affectReceiver.ShowMeleeHitFx();

        pullEnemy = affectReceiver;
        // The destination is deltaX in front of the caster on the side it faces, at the caster's
        // height. For example, a caster at x=5 facing left (negative scale) with deltaX 2 pulls
        // the enemy to (3, y).
        structPull.desPosition = new Vector2(trans.position.x
                                         + Mathf.Sign(trans.localScale.x) * structPull.deltaX,
                                     trans.position.y);
        pullEnemy.GetPulled(structPull);
        SoundManager.PlaySound(audio_OnHit);
      }
      else
      // còn không ngược lại -> ko cần kéo
      {
        affectReceiver.GetDamaged(skillDamages);
        affectReceiver.ShowMeleeHitFx();
      }
    }

    /// <summary>
    /// Main effector của skill này
    /// </summary>
    public override void ActivateTheFirstAffecter()
    {
      // The idle clip loops the throwing pose while the hook is in flight.
      SetAnimIdleThrow();
      throwHookCoroutine = DoThrowTheHook();
      StartCoroutine(throwHookCoroutine);
    }

    IEnumerator DoThrowTheHook()
    {
      // Clears the previous target so that the loop condition starts fresh. The hook restarts at
      // the origin on x and keeps its y.
      pullEnemy = null;
      hookTrans.localPosition = new Vector3(0, hookTrans.localPosition.y, 0);
      hookTrans.gameObject.SetActive(true);
      chainTransform.gameObject.SetActive(true);
      hookCollider.enabled = true;
      SoundManager.PlaySound(audio_Chain);
      // The outward phase ends at horizontalRange in local units, or in the frame after an enemy
      // is hooked.
      while (hookTrans.localPosition.x < horizontalRange && pullEnemy == null)
      {
        hookTrans.Translate(Vector2.right * throwSpeed * Time.deltaTime);
        yield return null;
      }
      // The collider is turned off before the return so that nothing is hit on the way back; the
      // hook then pauses 0.1 s at the tip.
      hookCollider.enabled = false;
      yield return CommonStaticFields.WaitForSeconds(0.1f);
      // The hook returns until x is no longer positive, so it may stop slightly below zero.
      while (hookTrans.localPosition.x > 0)
      {
        hookTrans.Translate(Vector2.left * throwSpeed * Time.deltaTime);
        yield return null;
      }
      // kết thúc thì đưa hook về thành trạng thái ban đầu
      SoundManager.PlaySound(audio_End);
      // The pull clip is subscribed to EntryAtk_Event, and its event "2" finishes the cast.
      SetAnimPull();
      StopThrowHookCoroutine();
    }

    /// <summary>
    /// An interrupted cast clears the skill manager's current casting skill itself, without calling
    /// the base.
    /// </summary>
    public override void OnBreakCastingSkill()
    {
      // bị ngõm giữa chừng -> thì phải cấm singleton trước khi thoát.
      skillManager.CurrentCastingSkill = null;
      SoundManager.StopSound(audio_Chain);
      StopThrowHookCoroutine();
    }

    void StopThrowHookCoroutine()
    {
      if (throwHookCoroutine != null)
      {
        StopCoroutine(throwHookCoroutine);
        SoundManager.StopSound(audio_Chain);
        // The collider sits on affectSenders[0]'s object, so this hides that sender object as
        // well.
        hookCollider.gameObject.SetActive(false);
        chainTransform.gameObject.SetActive(false);
        hookTrans.gameObject.SetActive(false);
      }
    }

    protected override void HandleOnCharacterDie()
    {
      base.HandleOnCharacterDie();
      StopThrowHookCoroutine();
    }

    public override void GameplayEventCallback(EGameplayEvents receivedEvent)
    {
      base.GameplayEventCallback(receivedEvent);
      // Any gameplay event received hides the hook and stops the throw.
      StopThrowHookCoroutine();
    }

    void UpdateChainVisual()
    {
      // Runs every frame from Update, so the chain follows the hook's current local x.
      ChainLength = hookTrans.localPosition.x;
    }

    protected override void SetAnimation()
    {
      // Event "1" of this clip starts the throw, and event "2" finishes the cast.
      Spine.TrackEntry entryAtk = controller.SetAnimation(hookThrowClip, AnimationType.Attack, false);
      entryAtk.Event += new Spine.AnimationState.TrackEntryEventDelegate(EntryAtk_Event);
    }

    protected void SetAnimIdleThrow()
    {
      controller.SetAnimation(hookIdleClip, AnimationType.Attack, false);
    }

    protected void SetAnimPull()
    {
      Spine.TrackEntry entryAtk = controller.SetAnimation(hookPullClip, AnimationType.Attack, false);
      entryAtk.Event += new Spine.AnimationState.TrackEntryEventDelegate(EntryAtk_Event);
    }

    protected override void EntryAtk_Event(Spine.TrackEntry trackEntry, Spine.Event e)
    {
      // The event names are set on the Spine animations: "1" triggers the effect and "2" ends the
      // cast.
      switch (e.Data.Name)
      {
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

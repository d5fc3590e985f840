/*
 * Summons a pooled golem henchman near a spawn point, and the affect senders then stun, knock and
 * push the targets away from the golem's landing spot. The trigger enters casting, plays the
 * animation and starts the cooldown. Spine event "1" only plays the call effect and the pre-cast
 * sound. First-affecter activation spawns the golem, places it, shakes the screen, plays the cast
 * sound and runs the base activation. The golem's level comes from config per skill level. A
 * subscription to gameplay events cancels this behaviour's pending Invoke calls when its side's
 * match result arrives.
 */
using CreepSystem.Models;
using UnityEngine;

namespace Gameplay
{
    public class WarlockSkill4 : HeroSkill
    {
        [SerializeField] private SingleValueConfig golemLevelData;
        [SerializeField] private SingleValueConfig cooldownData;
        [SerializeField] private SingleValueConfig stunData;

        [SerializeField] private SBadEffect stunEffect = new SBadEffect();
        [SerializeField] private SKnockEffect knockEffect = new SKnockEffect();

        [SerializeField] private SPushEffect pushEffect = new SPushEffect();
        [SerializeField] private GameObject golemPrefab;
        [SerializeField] private Transform spawnClonePosition;
        
        private CreepComponents spawnedGolemComponent;
        
        [SerializeField] private SpineEffectAnimationEventTrigger fxCallGolem;

        

        [SerializeField] private int golemLevel = 10;

        [SerializeField] private AudioSource audio_PreCast;
        [SerializeField] private AudioSource audio_Cast;
        
        [SerializeField] private SShakeScreenEffect shakeOnInvokeGolem = new SShakeScreenEffect();

        private Vector3 dropPosition = Vector3.zero;
        


        #region Creeps

        protected override void Start()
        {
            base.Start();
            // Subscribed once in Start. Each win or lose event after that reaches
            // GameEventCallback.
            GameplayManager.Instance.gameEvent += GameEventCallback;
            // The golem prefab is registered as a pool prototype before any spawn, so
            // SpawnHenchman can take instances from the pool.
            GeneralObjectPool.Current.PushPrototype(golemPrefab.GetComponent<GeneralPoolMember>());
            fxCallGolem.Init(null);
        }

        public override void GetSkillStatsOnLevel(int level)
        {
            base.GetSkillStatsOnLevel(level);
            cooldown = cooldownData.GetIndexValue(level);
            stunEffect.duration = stunData.GetIndexValue(level);
            // The config value is truncated to an int level and replaces the serialized default of
            // 10.
            golemLevel = (int) golemLevelData.GetIndexValue(level);
        }

        protected override void InitStructDamages()
        {
            // The reduction applies to whatever cooldown holds when this runs, normally the level
            // value set in GetSkillStatsOnLevel.
            cooldown = statManager.GetCooldownRedutionStat(cooldown);
        }

        public override void OnTriggerSkill()
        {
            if (!IsAvailable()) return;
            FlipRotationOnCast();
            controller.ToCastingState(this);

            SetAnimation();
            StartCooldown();
        }

        public void FallTheGolem()
        {
            // The call effect plays at the spawn point, the same centre the golem is later dropped
            // around.
            fxCallGolem.position = spawnClonePosition.position;
            fxCallGolem.SetAnimation(true, "animation");

            SoundManager.PlaySound(audio_PreCast);
        }

        public override void AffectOnTarget(ISkillAffectReceiver affectReceiver)
        {
            affectReceiver.GetBadEffect(stunEffect);
            affectReceiver.GetKnocked(knockEffect);
            // The push point is the golem's drop position, so targets are pushed away from where
            // it landed.
            pushEffect.pushPoint = dropPosition;
            affectReceiver.GetPushed(pushEffect);
        }

        public override void ActivateTheFirstAffecter()
        {
            SpawnCreep();
            // The golem is positioned before base.ActivateTheFirstAffecter, so dropPosition is
            // already updated when AffectOnTarget copies it into the push effect.
            SetCreepsPosition();

            GameplayEffector.ShakeScreen(shakeOnInvokeGolem);

            SoundManager.PlaySound(audio_Cast);

            base.ActivateTheFirstAffecter();
        }

        private void SpawnCreep()
        {
            // The level passed in is the one set by GetSkillStatsOnLevel.
            spawnedGolemComponent = EnemyManager.Instance.SpawnHenchman(golemPrefab, CreepId.GolemWarlock, golemLevel);
        }

        private void SetCreepsPosition()
        {
            // The golem lands within ±2 units in x and ±0.2 units in y of the spawn point. For
            // example, spawn at (10, 0) can give (8.5, 0.1). The z of dropPosition stays 0 because
            // it is never assigned.
            dropPosition.x = spawnClonePosition.position.x + Random.Range(-2f, 2f);
            dropPosition.y = spawnClonePosition.position.y + Random.Range(-.2f, .2f);
            spawnedGolemComponent.Trans.position = dropPosition;

            // The instance is activated only after its position is set.
            spawnedGolemComponent.gameObject.SetActive(true);
        }

        private void GameEventCallback(EGameplayEvents receivedEvent)
        {
            switch (receivedEvent)
            {
                // Pending Invoke calls on this behaviour are cancelled only when the reported
                // outcome concerns the caster's own side: AllyWin for an ally caster, AllyLose for
                // an enemy caster.
                case EGameplayEvents.AllyWin:
                    if (controller.isAlly)
                    {
                        base.CancelInvoke();
                    }
                    break;
                case EGameplayEvents.AllyLose:
                    if (!controller.isAlly)
                    {
                        base.CancelInvoke();
                    }
                    break;
            }
        }

        #endregion

        #region Animation Processing

        protected virtual void SetAnimation()
        {
            var _entryAtk = controller.SetAnimation(CommonStaticFields.GetSkillAnim(skillNumber), AnimationType.Attack,
                false);
            // A handler is attached to each new track entry so that this cast's events reach
            // EntryAtk_Event.
            _entryAtk.Event += EntryAtk_Event;
        }

        protected virtual void EntryAtk_Event(Spine.TrackEntry trackEntry, Spine.Event e)
        {
            switch (e.data.name)
            {
                case "1":
                    // Event "1" plays only the call effect and the pre-cast sound; the golem
                    // itself appears when the first affecter activates.
                    FallTheGolem();
                    break;
                case "2":
                    OnFinishCastingSkill();
                    break;
            }
        }

        #endregion
    }
} 

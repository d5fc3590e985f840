/*
 * Summons copies of the hero. Casting clears debuffs and plays the skill animation with the
 * Mecanim box turned off. On the animation's "2" event, clones spawn on the hero's side at fixed
 * spawn points. Each clone spawns with a stats snapshot taken in Start and then receives the
 * hero's current origin stats. Level data sets the cooldown, clone count and lifetime, and the
 * clones are killed when the hero dies. Win and lose events stop the hero, who then either
 * celebrates or dies.
 */
using UnityEngine;

namespace Gameplay
{
    public class ChaosPhantasm : HeroSkill
    {
        #region Fields
        [Space(20)]
        [Header("Skill Database")]
        [SerializeField] private SingleValueConfig cooldownData;
        [SerializeField] private SingleValueConfig cloneCountData;
        [SerializeField] private SingleValueConfig cloneTimeLifeData;
        [SerializeField] private GameObject clonePrefab;
        [SerializeField] private Transform[] spawnClonePosition;

        //This stats will be used for Clone creep spawn
        private CharacterBaseStats cloneBaseStats;

        [Header("Sound Effect")]
        [SerializeField] private AudioSource audio_Spawn;

        [Space(20)]
        [SerializeField] private int numberOfClone = 2;
        [SerializeField] private float aliveTime = 10f;
        /// <summary>
        /// Resized to numberOfClone at each level setup; holds the clones of the latest cast so
        /// they can be killed on death.
        /// </summary>
        [SerializeField] private CreepComponents[] listClone = new CreepComponents[2];
        #endregion

        protected override void Start()
        {
            base.Start();

            //Register the clone prototype to the pool
            GeneralObjectPool.Current.PushPrototype(clonePrefab.GetComponent<GeneralPoolMember>());
            // Snapshot taken once at start; the clones' stats are refreshed from the live origin
            // stats in SetCloneStats.
            cloneBaseStats = statManager.OriginStats;
        }

        #region Handle SkillSetup
        public override void GetSkillStatsOnLevel(int level)
        {
            base.GetSkillStatsOnLevel(level);

            cooldown = cooldownData.GetIndexValue(level);
            // Truncated to int, so 2.9 gives two clones.
            numberOfClone = (int)cloneCountData.GetIndexValue(level);
            aliveTime = cloneTimeLifeData.GetIndexValue(level);

            // Recreating the array drops references to clones from earlier casts.
            // spawnClonePosition must have at least this many entries.
            listClone = new CreepComponents[numberOfClone];
        }
        protected override void InitStructDamages()
        {
            // Only applies cooldown reduction to the level cooldown; this skill builds no damage
            // struct.
            cooldown = statManager.GetCooldownRedutionStat(cooldown);
        }
        #endregion

        #region HandleCastingSkill
        /// <summary>
        /// Debuffs are cleared before the base trigger, and only when the skill is available.
        /// </summary>
        public override void OnTriggerController()
        {
            if (IsAvailable())
            {
                components.DebuffedManager.RemoveAllDebuffs();
                base.OnTriggerController();
            }
        }

        public override void OnTriggerSkill()
        {
            if (!IsAvailable())
                return;

            if (controller.isAutoMode)
                FlipRotationOnCast();

            //Set Skill to casting
            controller.ToCastingState(this);

            //Handle Animation
            OnTriggerUltimate();

            //Handle cooldown
            StartCooldown();
        }
        private void OnTriggerUltimate()
        {
            components.DebuffedManager.RemoveAllDebuffs();
            SetAnimation();
            // Re-enabled in OnFinishCastingSkill.
            components.MecanimBox.enabled = false; //Stop this skin animation for this time
        }
        /// <summary>
        /// Clones are spawned first so SetCloneStats has filled entries in listClone to update.
        /// </summary>
        public override void OnFinishCastingSkill()
        {
            base.OnFinishCastingSkill();

            components.MecanimBox.enabled = true; //On Mecanim Box controller for next time

            SpawnClone();
            SetCloneStats();
            SoundManager.PlaySound(audio_Spawn);
        }
        #endregion

        /// <summary>
        /// Each clone comes from the manager of the hero's own side. It overwrites slot i in
        /// listClone and is moved to spawnClonePosition[i].
        /// </summary>
        private void SpawnClone()
        {
            CreepComponents fakeCopy = null;
            //Create clone
            for (int i = 0; i < numberOfClone; i++)
            {
                if (controller.isAlly)
                {
                    fakeCopy = AllyManager.Instance.SpawnSpecialCreepWithStats(clonePrefab, 
                        cloneBaseStats, aliveTime);
                }
                else
                {
                    fakeCopy = EnemyManager.Instance.SpawnSpecialCreepWithStats(clonePrefab,
                        cloneBaseStats, aliveTime);
                }

                listClone[i] = fakeCopy;

                //Set spawn position
                fakeCopy.Trans.position = spawnClonePosition[i].position;
            }
        }
        /// <summary>
        /// Walks the whole listClone, so every slot must have been filled by SpawnClone in this
        /// cast.
        /// </summary>
        private void SetCloneStats()
        {
            for (int i = 0; i < listClone.Length; i++)
            {
                listClone[i].CreepStatsManager.GetBaseStats(statManager.OriginStats);
            }
        }

        #region Behaviours
        protected override void HandleOnCharacterDie()
        {
            base.HandleOnCharacterDie();

            //Stop Skill
            CancelInvoke();

            //Remove Summoned units
            for (int i = 0; i < listClone.Length; i++)
            {
                if (listClone[i] != null)
                    listClone[i].CreepController.Die();
            }
        }
        /// <summary>
        /// Movement is stopped first. On AllyWin an ally hero celebrates and an enemy hero dies; on
        /// AllyLose the reverse happens. Other events only stop movement.
        /// </summary>
        public override void GameplayEventCallback(EGameplayEvents receivedEvent)
        {
            //Stop Moving
            controller.StopMoving();

            switch (receivedEvent)
            {
                case EGameplayEvents.AllyWin:
                    if (controller.isAlly)
                    {
                        controller.ToVictoryState();
                        CancelInvoke();
                    }
                    else
                    {
                        controller.Die();
                    }
                    break;
                case EGameplayEvents.AllyLose:
                    if (!controller.isAlly)
                    {
                        controller.ToVictoryState();
                        CancelInvoke();
                    }
                    else
                    {
                        controller.Die();
                    }

                    break;
            }
        }
        #endregion

        #region Animation
        protected virtual void SetAnimation()
        {
            Spine.TrackEntry atkEntry = controller.SetAnimation(CommonStaticFields.GetSkillAnim(skillNumber),
                AnimationType.Attack, false);
            // A fresh handler is attached to each new track entry returned for the skill
            // animation.
            atkEntry.Event += EntryAtk_Event;
        }

        protected virtual void EntryAtk_Event(Spine.TrackEntry trackEntry, Spine.Event e)
        {
            switch (e.data.name)
            {
                // Event "2" ends the cast, which spawns the clones.
                case "2":
                    OnFinishCastingSkill();
                    break;
            }
        }
        #endregion
    }
}

/*
 * Summons a group of venom snakes as henchmen for a hero skill. Start registers the snake prefab
 * with the general object pool. The cast plays the skill's animation: event "1" spawns spawnCount
 * snakes at snakeLevel around the hero, and event "2" ends the cast. Level data sets cooldown,
 * count and snake level, and InitStructDamages applies cooldown reduction.
 */
using Spine;
using UnityEngine;
using Event = Spine.Event;

namespace Gameplay
{
    public class VenomSkill2 : HeroSkill
    {
        #region CONFIG_LOAD
        [SerializeField] private SingleValueConfig snakeCountData;
        [SerializeField] private SingleValueConfig snakeLevelData;
        [SerializeField] private SingleValueConfig cooldownData;
        #endregion
        #region EFFECT VISUAL
        [Header("Effect Visual")]
        [SerializeField] private GameObject snakePrefab;
        #endregion

        #region SKILL STATS
        [SerializeField] private int spawnCount = 5;
        /// <summary>
        /// Not serialized, so it stays 10 until GetSkillStatsOnLevel sets it.
        /// </summary>
        private int snakeLevel = 10;
        #endregion

        [SerializeField] private CharacterBaseStats creepStats;

        #region SOUND EFFECT
        [Header("Sound Effect")]
        [SerializeField] private AudioSource audio_Invoke;

        #endregion
        private EnemyManager enemyManager;

        protected override void Start()
        {
            base.Start();

            enemyManager = EnemyManager.Instance;
            GeneralObjectPool.Current.PushPrototype(snakePrefab.GetComponent<GeneralPoolMember>());
        }

        public override void GetSkillStatsOnLevel(int level)
        {
            base.GetSkillStatsOnLevel(level);

            // Replaces the cooldown with the level's value, while count and snake level are
            // truncated to ints.
            cooldown = cooldownData.GetIndexValue(level);
            spawnCount = (int)snakeCountData.GetIndexValue(level);
            snakeLevel = (int)snakeLevelData.GetIndexValue(level);
        }
        protected override void InitStructDamages()
        {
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

        private void InvokeASnake()
        {
            SpawnCreeps();
            SoundManager.PlaySound(audio_Invoke);
        }

        private void SpawnCreeps()
        {
            // A spawnCount of 0 or less spawns nothing, though the sound in InvokeASnake still
            // plays.
            for (int i = 0; i < spawnCount; i++)
            {
                var creep = enemyManager.SpawnHenchman(snakePrefab, CreepSystem.Models.CreepId.VenomSnake, snakeLevel, -1);
                // x is offset up to 7 either way and then clamped to [-15, 15]: a hero at x 12
                // with offset +6 puts the snake at 15. y varies by up to half a unit, and z is 0.
                creep.Trans.position = new Vector3(Mathf.Clamp(trans.position.x + Random.Range(-7f, 7f), -15f, 15f), trans.position.y + Random.Range(-0.5f, 0.5f), 0);
            }
        }
        protected virtual void SetAnimation()
        {
            // The clip is chosen from skillNumber, and each cast attaches the handler to its own
            // track entry.
            var trackEntry = controller.SetAnimation(CommonStaticFields.GetSkillAnim(skillNumber), AnimationType.Attack, false);
            trackEntry.Event += EntryAtk_Event;
        }
        protected virtual void EntryAtk_Event(TrackEntry trackEntry, Event e)
        {
            switch (e.data.name)
            {
                case "1":
                    InvokeASnake();
                    break;
                case "2":
                    OnFinishCastingSkill();
                    break;

                default: break;
            }
        }
    }
}

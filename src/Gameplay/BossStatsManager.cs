/*
 * Stats for a boss that keeps its health across fights in the daily boss and event modes.
 * GetBaseStats swaps in the stored boss health, and Start shows it on the shared boss bar.
 * MinusHealth updates the bar and reports each hit through a static event. On a win or a loss the
 * remaining health is written back for the next fight.
 */
using Spine.Unity;
using UnityEngine;

namespace Gameplay
{
    public class BossStatsManager : HeroStatsManager
    {
        /// <summary>
        /// The event is static, so every listener hears every boss, and OnDestroy clears all of
        /// them at once.
        /// </summary>
        public static event SendValue reportDamageTaken;

        private BossHealthBarUI bossHealthBar;
        [SerializeField]
        private Sprite bossAvatar;
        [SerializeField]
        private SkeletonAnimation spine;

        protected override void Start()
        {
            base.Start();
            GameplayManager.Instance.gameEvent += Instance_gameEvent;
            bossHealthBar = GameplayComponentCacher.Instance.BossHealthBarUI;
            bossHealthBar.Init(bossAvatar, originStats.Health, currentStats.Health);
        }
        private void OnDestroy()
        {
            reportDamageTaken = null;
        }

        public override void GetBaseStats(CharacterBaseStats structData, float timeLife = -1)
        {
            // Origin keeps the configured health, so the bar's maximum stays full while the
            // current value starts from the stored health.
            OriginStats = structData;
            GameplayParameters gameplayParams = GameplayComponentCacher.Instance.GameplayParameters;
            if (GameplayManager.GameMode == GameMode.DailyBoss || GameplayManager.GameMode == GameMode.Event)
            {
                structData.Health = gameplayParams.CurrentBossHealth;
            }
            CurrentStats = structData;
        }

        private void Instance_gameEvent(EGameplayEvents gameEvent)
        {
            switch (gameEvent)
            {
                case EGameplayEvents.AllyWin:
                case EGameplayEvents.AllyLose:
                    switch (GameplayManager.GameMode)
                    {
                        case GameMode.Campaign://no bosses exist in campaign
                            break;
                        case GameMode.WorldBoss://no available for net progress
                            break;
                        case GameMode.DailyBoss:
                            GameplayComponentCacher.Instance.GameplayParameters.SetDailyBossHp(currentStats.Health);
                            break;
                        case GameMode.DarkTower:
                            break;
                        case GameMode.Arena:
                            break;
                        case GameMode.Event:
                            GameplayComponentCacher.Instance.GameplayParameters.SetBossEventHp(currentStats.Health); 
                            break;
                    }
                    break;
            }
        }
        public override void ShowMeleeHitFx()
        {
            base.ShowMeleeHitFx();
            CommonStaticFields.ChangeColor(spine);
        }
        /// <summary>
        /// Bad effects and debuffs have no effect on the boss.
        /// </summary>
        public override void GetBadEffect(SBadEffect badEffect) { }
        public override void GetDebuffs(SStatEffect takenDebuffs) { }
        protected override void MinusHealth(float realTakenDamage)
        {
            // Once health is 0 further hits are ignored, so OnRunOutOfHeal and the report run only
            // for the killing hit.
            if (currentStats.Health == 0)
            {
                return;
            }
            // The damage is truncated here: a hit of 12.7 removes 12 health but reports 12.7
            // below.
            ChangeStatsByAffecter(ECharacterStat.Health, -(int)realTakenDamage, ValueType.Definition);//it is not affected by taken damage resist or immortal

            bossHealthBar.PresentBossHealth(currentStats.Health);
            if (currentStats.Health <= 0)
            {
                // Clamps overkill so the stored health never goes negative.
                currentStats.Health = 0;
                OnRunOutOfHeal();
            }

            if(reportDamageTaken != null)
            {
                reportDamageTaken(realTakenDamage);
            }
        }
    }
}

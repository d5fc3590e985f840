using System.Linq;
using Gameplay;
using Hero.Data;
using UnityEngine;
using Xunit;

namespace Tests.Battle
{
    [Collection("Engine")]
    public class J36_CombatRules : GameTest
    {
        readonly BattleScene scene = new BattleScene();
        readonly HeroStatsManager ally, enemy;

        public J36_CombatRules()
        {
            // Heroes that cannot walk never meet: only the effects sent here touch them.
            var allyStats = BattleScene.Stats(1000, 30, moveSpeed: 0);
            allyStats.DodgeRate = 1;
            var enemyStats = BattleScene.Stats(1000, 30, armor: 100, moveSpeed: 0);
            enemyStats.MagicResist = 0.3f;
            scene.Allies.listHeroes.Add(BattleScene.Unit(HeroId.Seven, BattleScene.HeroPrefab("Seven", 10), allyStats));
            scene.Enemies.listHeroes.Add(BattleScene.Unit(HeroId.Drow, BattleScene.HeroPrefab("Drow", 10), enemyStats));
            scene.Load();
            EngineHost.Step();
            var heroes = Object.FindObjectsOfType<HeroStatsManager>();
            ally = heroes.Single(h => h.IsAlly);
            enemy = heroes.Single(h => !h.IsAlly);
        }

        [Fact]
        public void DamageGoesThroughArmorResistCritAndDodge()
        {
            // Armor 100 keeps 1 - 0.06 / 1.06 of a physical hit.
            enemy.GetDamaged(new SSkillDamages { type = DamagesType.Physic, value = 100, characterSource = ally });
            Assert.Equal(1000 - 94, enemy.Health);
            enemy.GetDamaged(new SSkillDamages { type = DamagesType.Physic, value = 100, critRate = 1, critDamage = 2 });
            Assert.Equal(906 - 188, enemy.Health);
            enemy.GetDamaged(new SSkillDamages { type = DamagesType.Magic, value = 100 });
            Assert.Equal(718 - 70, enemy.Health);
            enemy.GetDamaged(new SSkillDamages { type = DamagesType.TrueDamage, value = 50 });
            Assert.Equal(648 - 50, enemy.Health);

            // Only base attacks can be dodged.
            ally.GetDamaged(new SSkillDamages { type = DamagesType.Physic, value = 100, isBaseAttack = true });
            Assert.Equal(1000, ally.Health);
            ally.GetDamaged(new SSkillDamages { type = DamagesType.Physic, value = 100 });
            Assert.Equal(900, ally.Health);
        }

        [Fact]
        public void BuffsAndDebuffsLastTheirDuration()
        {
            enemy.GetBuffs(new SStatEffect { stat = ECharacterStat.PhysicDamages, value = 0.5f, valueType = Gameplay.ValueType.Rate, duration = 1 });
            Assert.Equal(45, enemy.CurrentPhysicDamage);
            enemy.GetDebuffs(new SStatEffect { stat = ECharacterStat.Armor, value = 60, duration = 1 });
            Assert.Equal(40, enemy.CurrentStats.Armor);

            EngineHost.Run(1.2f);
            Assert.Equal(30, enemy.CurrentPhysicDamage);
            Assert.Equal(100, enemy.CurrentStats.Armor);

            // A heal is capped at the hero's health.
            enemy.GetDamaged(new SSkillDamages { type = DamagesType.TrueDamage, value = 100 });
            enemy.GetBuffs(new SStatEffect { stat = ECharacterStat.Health, value = 500 });
            Assert.Equal(1000, enemy.Health);

            // A dodge buff stops at the configured cap.
            enemy.GetBuffs(new SStatEffect { stat = ECharacterStat.Dodge, value = 1, duration = 1 });
            Assert.Equal(GameConfigs.GameConfigManager.Instance.Config.MaxDodgeRate, enemy.CurrentStats.DodgeRate);
        }

        [Fact]
        public void StunHoldsTheHeroThenLetsGo()
        {
            var controller = enemy.GetComponent<HeroController>();
            enemy.GetBadEffect(new SBadEffect { effectType = EffectType.Stun, duration = 1 });
            Assert.Same(controller.stunState, controller.currentState);
            EngineHost.Run(1.2f);
            Assert.NotSame(controller.stunState, controller.currentState);

            // Full debuff resistance ignores the stun.
            enemy.ChangeStatsByAffecter(ECharacterStat.DebuffResist, 1);
            enemy.GetBadEffect(new SBadEffect { effectType = EffectType.Stun, duration = 1 });
            Assert.NotSame(controller.stunState, controller.currentState);
        }

        [Fact]
        public void PushSlidesTheHeroAwayWhateverItsMoveSpeed()
        {
            // Speed 4 slowing to 0 over 0.5 s slides the hero about 1 unit away from the push point.
            float x = enemy.transform.position.x;
            enemy.GetPushed(new SPushEffect { speed = 4, pushTime = 0.5f, pushPoint = enemy.transform.position + Vector3.left, stunDuration = 1 });
            EngineHost.Run(1f);
            Assert.InRange(enemy.transform.position.x - x, 0.9f, 1.2f);
        }

        [Fact]
        public void DeathReportsTheLastHitAndEndsTheBattle()
        {
            ISkillAffectReceiver victim = null, killer = null;
            GameplayManager.AddLastHitListener((v, k, s) => { victim = v; killer = k; });
            EngineHost.Run(2f);
            ally.GetDamaged(new SSkillDamages { type = DamagesType.Physic, value = 5000, characterSource = enemy });
            EngineHost.Step();

            Assert.Equal(0, ally.Health);
            Assert.Same(ally, victim);
            Assert.Same(enemy, killer);
            Assert.Contains(EGameplayEvents.AllyLose, scene.Events);
        }
    }
}

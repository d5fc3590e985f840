using System.Linq;
using Gameplay;
using Hero.Data;
using Spine.Unity;
using UnityEngine;
using Xunit;

namespace Tests.Battle
{
    [Collection("Engine")]
    public class J37_HeroSkills : GameTest
    {
        [Fact]
        public void DragonTailHitsOnEventOneAndFinishesOnEventTwo()
        {
            var scene = new BattleScene();
            var knight = BattleScene.HeroPrefab("DragonKnight", 10);
            var tail = BattleScene.AddSkill<DKDragonTail>(knight, SkillNumber.Skill1, 200, 3, 10);
            EngineHost.Set(tail, "stunData", BattleScene.Config(1.5f));
            EngineHost.Set(tail, "stunEffect", new SBadEffect { effectType = EffectType.Stun });
            var fx = new GameObject("TailFx");
            fx.transform.SetParent(tail.transform);
            fx.AddComponent<SkeletonAnimation>();
            EngineHost.Set(tail, "fx_dragonTail", EngineHost.Set(fx.AddComponent<SpineEffectAnimationEventTrigger>(), "skeletonAnimation", fx.GetComponent<SkeletonAnimation>()));
            var still = BattleScene.Stats(2000, 0, moveSpeed: 0);
            scene.Allies.listHeroes.Add(BattleScene.Unit(HeroId.DragonKnight, knight, still));
            scene.Enemies.listHeroes.Add(BattleScene.Unit(HeroId.Drow, BattleScene.HeroPrefab("Drow", 10), still));
            scene.Load();
            EngineHost.Step();
            var caster = Object.FindObjectsOfType<HeroController>().Single(h => h.isAlly);
            var target = Object.FindObjectsOfType<HeroController>().Single(h => !h.isAlly);
            target.transform.position = caster.transform.position + Vector3.right * 2;
            var skill = Object.FindObjectsOfType<DKDragonTail>().Single();
            var targetStats = target.GetComponent<HeroStatsManager>();

            var skills = caster.GetComponent<HeroSkillManager>();
            skill.OnTriggerSkill();
            Assert.Same(caster.castingState, caster.currentState);
            Assert.Same(skill, skills.CurrentCastingSkill);
            Assert.False(skill.IsAvailable());
            EngineHost.Run(0.2f);
            Assert.Equal(2000, targetStats.Health);

            // Spine event "1" (0.3 s) opens the hit box: damage and stun land.
            EngineHost.Run(0.2f);
            Assert.Equal(2000 - 200, targetStats.Health);
            Assert.Same(target.stunState, target.currentState);

            // Event "2" (0.8 s) ends the cast (the hero goes on with its queued attack); the cooldown then runs out.
            EngineHost.Run(0.6f);
            Assert.NotSame(skill, skills.CurrentCastingSkill);
            Assert.False(skill.IsAvailable());
            EngineHost.Run(10f);
            Assert.True(skill.IsAvailable());
        }

        [Fact]
        public void WarlockUltimateHealsItsOwnSideAndBleedsTheOther()
        {
            var scene = new BattleScene();
            var warlock = BattleScene.HeroPrefab("Warlock", 10);
            var ultimate = BattleScene.AddSkill<WarlockSkill3>(warlock, SkillNumber.Skill1, 0, 6, 10);
            EngineHost.Set(ultimate, "durationData", BattleScene.Config(3));
            EngineHost.Set(ultimate, "bleedDamageData", BattleScene.Config(50));
            EngineHost.Set(ultimate, "healingData", BattleScene.Config(100));
            EngineHost.Set(ultimate, "healingBuffed", new SStatEffect { stat = ECharacterStat.Health });
            EngineHost.Set(ultimate, "poisonEffect", new SBadEffect { effectType = EffectType.Poison });
            var fx = new GameObject("UltimateFx");
            fx.transform.SetParent(ultimate.transform);
            fx.AddComponent<SkeletonAnimation>();
            EngineHost.Set(ultimate, "fx_Skill3", EngineHost.Set(fx.AddComponent<SpineEffectAnimationEventTrigger>(), "skeletonAnimation", fx.GetComponent<SkeletonAnimation>()));
            var still = BattleScene.Stats(2000, 0, moveSpeed: 0);
            scene.Allies.listHeroes.Add(BattleScene.Unit(HeroId.None, warlock, still));
            scene.Enemies.listHeroes.Add(BattleScene.Unit(HeroId.Drow, BattleScene.HeroPrefab("Drow", 10), still));
            scene.Load();
            EngineHost.Step();
            var caster = Object.FindObjectsOfType<HeroController>().Single(h => h.isAlly);
            var target = Object.FindObjectsOfType<HeroController>().Single(h => !h.isAlly);
            // Out of both normal attacks' reach, inside the ultimate's area.
            target.transform.position = caster.transform.position + Vector3.right * 4;
            var skill = Object.FindObjectsOfType<WarlockSkill3>().Single();

            // Spine event "1" opens the area on both sides; the effect then ends the hit phase and the ticks run.
            skill.OnTriggerSkill();
            EngineHost.Run(0.4f);
            skill.OnFinishCausingDamage();
            EngineHost.Run(3.2f);

            Assert.Equal(2000 - 3 * 50, target.GetComponent<HeroStatsManager>().Health);
            Assert.Equal(2000, caster.GetComponent<HeroStatsManager>().Health);
        }
    }
}

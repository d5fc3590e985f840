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
        /// <summary>Gives the skill its Spine effect, a child object whose events the skill listens to.</summary>
        static void AddEffect(Component skill, string field, string name)
        {
            var fx = BattleScene.Child(skill.gameObject, name);
            fx.AddComponent<SkeletonAnimation>();
            EngineHost.Set(skill, field, EngineHost.Set(fx.AddComponent<SpineEffectAnimationEventTrigger>(), "skeletonAnimation", fx.GetComponent<SkeletonAnimation>()));
        }

        /// <summary>Loads the battle with the caster against a Drow, both standing still with 2000 health.</summary>
        static (HeroController caster, HeroController target) LoadAgainstDrow(BattleScene scene, HeroId casterId, GameObject casterPrefab)
        {
            var still = BattleScene.Stats(2000, 0, moveSpeed: 0);
            scene.Allies.listHeroes.Add(BattleScene.Unit(casterId, casterPrefab, still));
            scene.Enemies.listHeroes.Add(BattleScene.Unit(HeroId.Drow, BattleScene.HeroPrefab("Drow", 10), still));
            scene.Load();
            EngineHost.Step();
            return (Object.FindObjectsOfType<HeroController>().Single(h => h.isAlly), Object.FindObjectsOfType<HeroController>().Single(h => !h.isAlly));
        }

        [Fact]
        public void DragonTailHitsOnEventOneAndFinishesOnEventTwo()
        {
            var scene = new BattleScene();
            var knight = BattleScene.HeroPrefab("DragonKnight", 10);
            var tail = BattleScene.AddSkill<DKDragonTail>(knight, SkillNumber.Skill1, 200, 3, 10);
            EngineHost.Set(tail, "stunData", BattleScene.Config(1.5f));
            EngineHost.Set(tail, "stunEffect", new SBadEffect { effectType = EffectType.Stun });
            AddEffect(tail, "fx_dragonTail", "TailFx");
            var (caster, target) = LoadAgainstDrow(scene, HeroId.DragonKnight, knight);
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
            AddEffect(ultimate, "fx_Skill3", "UltimateFx");
            var (caster, target) = LoadAgainstDrow(scene, HeroId.None, warlock);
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

        [Fact]
        public void RiftHookThatCatchesAHeroBeyondItsRangePullsNobody()
        {
            var scene = new BattleScene();
            var prefab = BattleScene.HeroPrefab("Rift", 10);
            var rift = BattleScene.AddSkill<ChaosRealityRift>(prefab, SkillNumber.Skill1, 200, 3, 10);
            var hook = BattleScene.Child(rift.gameObject, "Hook").AddComponent<HorizontalMoveVelocity>();
            EngineHost.Set(rift, "hook", EngineHost.Set(hook, "visualTrans", hook.transform));
            EngineHost.Set(rift, "blackHoleFx", BattleScene.Child(rift.gameObject, "BlackHole").AddComponent<ParticleSystem>());
            EngineHost.Set(rift, "flashFx", BattleScene.Child(rift.gameObject, "Flash").AddComponent<ParticleSystem>());
            var (caster, target) = LoadAgainstDrow(scene, HeroId.None, prefab);
            var skill = Object.FindObjectsOfType<ChaosRealityRift>().Single();
            var casterX = caster.transform.position.x;

            skill.OnTriggerSkill();
            Object.FindObjectsOfType<HorizontalMoveVelocity>().Single().transform.position = caster.transform.position + Vector3.right * 5;
            skill.AffectOnTarget(target.GetComponent<HeroStatsManager>());
            skill.OnFinishCastingSkill();

            Assert.Equal(2000, target.GetComponent<HeroStatsManager>().Health);
            Assert.Equal(casterX, caster.transform.position.x);
        }
    }
}

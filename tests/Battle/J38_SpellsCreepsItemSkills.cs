using System.Collections.Generic;
using System.Linq;
using Common.UI.Popup;
using CreepSystem.Models;
using GameEvent.Events;
using Gameplay;
using Hero.Data;
using MapSystem.UI_Controler.PrepareBattlePanel;
using PlayerData;
using Popup;
using Spell;
using Spell.Logic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.Battle
{
    [Collection("Engine")]
    public class J38_SpellsCreepsItemSkills : GameTest
    {
        readonly BattleScene scene = new BattleScene();

        HeroStatsManager Hero(bool ally) => Object.FindObjectsOfType<HeroStatsManager>().Single(h => h.IsAlly == ally);

        void AddStillHeroes(HeroUnitData allyUnit = null)
        {
            var still = BattleScene.Stats(3000, 10, moveSpeed: 0);
            scene.Allies.listHeroes.Add(allyUnit ?? BattleScene.Unit(HeroId.Jug, BattleScene.HeroPrefab("Jug", 10), still));
            scene.Enemies.listHeroes.Add(BattleScene.Unit(HeroId.Drow, BattleScene.HeroPrefab("Drow", 10), still));
        }

        /// <summary>Sword creeps, 2 a wave for 40 of the ally's 100 energy, which does not recharge.</summary>
        void AddSwordCreepAndStillHeroes(int startEnergy, float cooldownTime)
        {
            EngineHost.RegisterPrefab("Data/Creep/CreepPrefab/" + CreepId.Sword, BattleScene.CreepPrefab("Sword", 5));
            scene.Allies.maxEnergyCreep = 100;
            scene.Allies.startEnergy = startEnergy;
            scene.Allies.energyRechargeSpeed = 0;
            scene.Allies.listCreeps.Add(new CreepUnitData
            {
                CreepId = CreepId.Sword, CountPerWave = 2, CooldownTime = cooldownTime, EnergyToCall = 40, CreepLevel = 1,
                BaseStats = BattleScene.Stats(100, 5, moveSpeed: 0)
            });
            AddStillHeroes();
        }

        [Fact]
        public void HealingSpellHealsOverTimeThenCoolsDown()
        {
            scene.Parameters.SpellType = SpellType.Healing;
            AddStillHeroes();
            scene.Load();
            // The spell bar as the scene holds it: the healing spell heals 300 over 3 s, then needs 20 s.
            var managerGo = new GameObject("Spells");
            managerGo.SetActive(false);
            var spells = managerGo.AddComponent<SpellManager>();
            var healing = BattleScene.Part<HealingSpell>(managerGo, "Healing");
            var data = ScriptableObject.CreateInstance<PairValueConfig>();
            EngineHost.Set(data, "affectValueAndDuration", new[] { new SValueAndDurationSkill { value = 300, duration = 3 } });
            var affect = BattleScene.Part<BoxCollider2D>(healing.gameObject, "Affect");
            affect.gameObject.layer = CommonStaticFields.enemyAttackerLayer;
            affect.isTrigger = true;
            affect.size = new Vector2(100, 100);
            var sender = affect.gameObject.AddComponent<SkillAffectSender>();
            SceneBuilder.Field<UnityEngine.Events.UnityEvent>(sender, "onTriggerEvent").AddListener(() => sender.SetActive(false));
            affect.gameObject.SetActive(false);
            EngineHost.Set(healing, "healingData", data);
            EngineHost.Set(healing, "fxHealing", healing.gameObject.AddComponent<ParticleSystem>());
            EngineHost.Set(healing, "affecter", sender);
            EngineHost.Set(healing, "healingBuff", new SStatEffect { stat = ECharacterStat.Health });
            EngineHost.Set(healing, "cooldown", 20f);
            EngineHost.Set(spells, "spellButton", BattleScene.Part<GroupButtonSkill>(managerGo, "Button"));
            EngineHost.Set(spells, "listSpells", new SpellSkill[] { healing });
            EngineHost.Set(spells, "imageSpell", BattleScene.Part<Image>(managerGo, "Icon"));
            managerGo.SetActive(true);
            EngineHost.Run(2f);

            var ally = Hero(true);
            ally.GetDamaged(new SSkillDamages { type = DamagesType.TrueDamage, value = 1000 });
            spells.OnTriggerSpell();
            EngineHost.Run(3.5f);
            Assert.Equal(2000 + 300, ally.Health);
            Assert.Equal(3000, Hero(false).Health);

            spells.OnTriggerSpell();
            EngineHost.Run(3.5f);
            Assert.Equal(2300, ally.Health);
            Assert.True(EngineHost.RunUntil(() => healing.IsAvailable(), 20f));
        }

        [Fact]
        public void LockedSpellIsUnlockedForItsPriceThenChosenForTheBattle()
        {
            BootHome();
            var player = PlayerManager.Instance;
            // The main menu's popups: the unlock popup prefab is handed the spell database.
            var unlockPopup = SceneBuilder.Prefab(typeof(PopupUnlockSpell), "PopupUnlockSpell");
            EngineHost.Set(unlockPopup.GetComponent<PopupUnlockSpell>(), "spellDatabase", HomeScene.Asset<SpellDatabase>());
            EngineHost.RegisterPrefab("Popups/UnlockSpell", unlockPopup);
            EngineHost.RegisterPrefab("Popups/OutOfResource", SceneBuilder.Prefab(typeof(PopupOutOfResource), "PopupOutOfResource"));
            SceneBuilder.Build<BasePopupManager>("Popups", p =>
            {
                EngineHost.Set(p, "popupUnlockSpellPath", "Popups/UnlockSpell");
                EngineHost.Set(p, "popupOutOfResourcePrefabPath", "Popups/OutOfResource");
            });
            // The prepare panel's spell bar with the locked stun spell (4000 gold).
            var stun = SceneBuilder.Build<SpellButton>("Stun", b =>
            {
                b.gameObject.AddComponent<ETCButton>();
                EngineHost.Set(b, "spell", SpellType.Stun);
            });
            var spells = SceneBuilder.Build<SpellPanelManager>("SpellPanel", p =>
            {
                EngineHost.Set(p, "listSpell", new[] { stun });
                EngineHost.Set(p, "gameplayParameter", scene.Parameters);
            });

            player.SetResourceValue(PlayerResourceType.Gold, 3999);
            stun.GetComponent<ETCButton>().onUp.Invoke();
            var unlock = SceneBuilder.Field<Button>(Object.FindObjectOfType<PopupUnlockSpell>(), "btnUnlock");
            unlock.onClick.Invoke();
            Assert.False(player.IsSpellUnlock(SpellType.Stun));
            Assert.NotNull(Object.FindObjectOfType<PopupOutOfResource>());
            spells.SelectSpellIndex(0);
            Assert.Equal(SpellType.None, scene.Parameters.SpellType);

            player.SetResourceValue(PlayerResourceType.Gold, 4000);
            unlock.onClick.Invoke();
            Assert.True(player.IsSpellUnlock(SpellType.Stun));
            Assert.Equal(0, player.GetValue(PlayerResourceType.Gold));
            spells.SelectSpellIndex(0);
            Assert.Equal(SpellType.Stun, scene.Parameters.SpellType);
        }

        [Fact]
        public void ItemSkillFromResourcesGainsDamageOnEachLastHit()
        {
            var skillItem = EngineHost.CreatePrefab("QuyenTruongLinhHon");
            var item = skillItem.AddComponent<QuyenTruongLinhHon>();
            EngineHost.Set(item, "damageBonusData", BattleScene.Config(5, 25));
            EngineHost.RegisterPrefab("SkillItem/QuyenTruongLinhHon", skillItem);
            var unit = BattleScene.Unit(HeroId.Jug, BattleScene.HeroPrefab("Jug", 10), BattleScene.Stats(3000, 10, moveSpeed: 0));
            unit.SkillItems = new List<SSkillItem> { new SSkillItem { skillName = "QuyenTruongLinhHon", skillLevel = 1 } };
            AddStillHeroes(unit);
            scene.Load();
            EngineHost.Run(2f);

            var ally = Hero(true);
            Hero(false).GetDamaged(new SSkillDamages { type = DamagesType.TrueDamage, value = 5000, characterSource = ally });
            Assert.Equal(35, ally.OriginStats.Damage);
            Assert.Equal(35, ally.CurrentPhysicDamage);
        }

        [Fact]
        public void CreepButtonsSpendEnergyToSummonCreeps()
        {
            AddSwordCreepAndStillHeroes(50, 30);
            scene.Load();
            var button = scene.CreepButton;
            var ally = Object.FindObjectsOfType<AllyManager>().Single();
            Assert.Equal(1, ally.GetAliveArmyCount());
            button.InvokeCreep();
            EngineHost.Step();
            Assert.Equal(3, ally.GetAliveArmyCount());
            Assert.Equal(2, Object.FindObjectsOfType<CreepController>().Count(c => c.isAlly));

            // 10 energy left and the button cooling down: a second press only marks the creep as next.
            button.InvokeCreep();
            EngineHost.Step();
            Assert.Equal(3, ally.GetAliveArmyCount());
            Assert.False(button.IsAvailable());
        }

        [Fact]
        public void CreepsAreSummonedAutomaticallyOnlyInAutoMode()
        {
            AddSwordCreepAndStillHeroes(100, 1);
            scene.Load();
            var ally = Object.FindObjectsOfType<AllyManager>().Single();
            var creepDisplay = Object.FindObjectOfType<AllyCreepDisplayManager>();
            Assert.True(EngineHost.RunUntil(() => scene.Events.Contains(EGameplayEvents.Start), 10f));

            // The battle starts in manual mode: no creep comes without a press.
            EngineHost.Run(2f);
            Assert.Equal(1, ally.GetAliveArmyCount());

            // Auto mode summons one wave at a time; back in manual mode the summoning stops.
            creepDisplay.ChangeHandleMode();
            EngineHost.Run(1f);
            Assert.Equal(3, ally.GetAliveArmyCount());
            creepDisplay.ChangeHandleMode();
            EngineHost.Run(2f);
            Assert.Equal(3, ally.GetAliveArmyCount());
        }
    }
}

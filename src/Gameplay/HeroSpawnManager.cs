using System.Collections;
using System.Collections.Generic;
using Hero.Data;
using UnityEngine;

namespace Gameplay
{
    // ARAM hero roster of one side: a hero is invoked while fewer than maxAliveHero fight, off the shared
    // invoke cooldown and its own dead cooldown, which grows by deadCooldownIncreasement every
    // timeStepToRaiseDeadCooldown seconds. The enemy side invokes on its own.
    public class HeroSpawnManager : MonoBehaviour
    {
        [SerializeField] private ButtonInvokeHero[] buttons = new ButtonInvokeHero[0];

        private ArmyManager armyManager;
        private List<HeroUnitData> heroes;
        private int maxAliveHero;
        private float invokeCooldown, startDeadCooldown, timeStepToRaiseDeadCooldown, deadCooldownIncreasement;
        private float startTime, nextInvokeTime;
        private readonly List<HeroId> aliveHeroes = new List<HeroId>();
        private readonly Dictionary<HeroId, float> revivedTime = new Dictionary<HeroId, float>();

        public void Init(ArmyManager armyManager, List<HeroUnitData> heroes, bool isEnemy, int maxAliveHero, float invokeCooldown,
            float startDeadCooldown, float timeStepToRaiseDeadCooldown, float deadCooldownIncreasement)
        {
            this.armyManager = armyManager;
            this.heroes = heroes;
            this.maxAliveHero = maxAliveHero;
            this.invokeCooldown = invokeCooldown;
            this.startDeadCooldown = startDeadCooldown;
            this.timeStepToRaiseDeadCooldown = timeStepToRaiseDeadCooldown;
            this.deadCooldownIncreasement = deadCooldownIncreasement;
            startTime = Time.time;
            armyManager.onHeroDead += OnHeroDead;
            if (isEnemy)
            {
                StartCoroutine(AutoInvoke());
                return;
            }
            for (int i = 0; i < heroes.Count && i < buttons.Length; i++) buttons[i].Init(this, heroes[i].HeroID);
        }

        public void InvokeHero(HeroId heroId)
        {
            if (aliveHeroes.Count >= maxAliveHero || aliveHeroes.Contains(heroId) || Time.time < nextInvokeTime
                || (revivedTime.TryGetValue(heroId, out var revive) && Time.time < revive))
                return;
            aliveHeroes.Add(heroId);
            nextInvokeTime = Time.time + invokeCooldown;
            armyManager.SpawnHero(heroId);
            foreach (var button in buttons)
            {
                if (!button.gameObject.activeSelf) continue;
                if (button.hero == heroId) button.OnInvoked();
                button.SetCooldownInvoke(invokeCooldown);
            }
        }

        private void OnHeroDead(HeroId heroId)
        {
            aliveHeroes.Remove(heroId);
            float deadCooldown = startDeadCooldown;
            if (timeStepToRaiseDeadCooldown > 0)
                deadCooldown += deadCooldownIncreasement * (int)((Time.time - startTime) / timeStepToRaiseDeadCooldown);
            revivedTime[heroId] = Time.time + deadCooldown;
            foreach (var button in buttons)
                if (button.hero == heroId && button.gameObject.activeSelf) button.SetCooldownDead(deadCooldown);
        }

        private IEnumerator AutoInvoke()
        {
            while (true)
            {
                foreach (var hero in heroes) InvokeHero(hero.HeroID);
                yield return CommonStaticFields.WaitForSeconds(1f);
            }
        }
    }
}

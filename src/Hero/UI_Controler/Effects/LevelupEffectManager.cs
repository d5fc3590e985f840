using System.Collections;
using Common.Utilities;
using GameEvent;
using GameEvent.Events.Hero;
using GameEvent.Events.Inventory;
using Hero.Models;
using UnityEngine;

namespace Hero.UI_Controler.Effects
{
    // Effects of the level-up panel: a glow while exp bottles are picked, then the level-up burst,
    // after which the level-up-complete popup is asked for.
    public class LevelupEffectManager : MonoBehaviour
    {
        [SerializeField] private GameObject predictEffect;
        [SerializeField] private GameObject levelUpEffect;
        [SerializeField] private float levelUpDuration = 1f;

        public void PLayLevelUpPredictAnimation()
        {
            if (predictEffect != null) predictEffect.SetActive(true);
        }

        public void StopAnimationPredict()
        {
            if (predictEffect != null) predictEffect.SetActive(false);
        }

        public void StartAnimationLevelUp(BaseHero hero, int newLevel, int gainExp)
        {
            StopAnimationPredict();
            StartCoroutine(PlayLevelUp(hero.HeroId, hero.HeroStar, newLevel, newLevel - hero.HeroLevel));
        }

        private IEnumerator PlayLevelUp(Data.HeroId heroId, int star, int newLevel, int gainLevel)
        {
            if (levelUpEffect != null) levelUpEffect.SetActive(true);
            yield return new WaitForSeconds(levelUpDuration);
            if (levelUpEffect != null) levelUpEffect.SetActive(false);
            ApplicationHandler.IsAllowBack = true;
            var eventDispatcher = Singleton<EventDispatcher>.Instance;
            eventDispatcher.Dispatch(new HeroLevelUpCompleteEvent(heroId));
            if (gainLevel > 0)
            {
                eventDispatcher.Dispatch(new OpenPopupHeroLevelUpComplete(heroId, star, newLevel, gainLevel));
            }
        }
    }
}

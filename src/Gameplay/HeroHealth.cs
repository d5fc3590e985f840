/*
 * Hero implementation of IHealth. TakeDamage writes one log line with the object name, damage,
 * crit rate and effect, and changes no health value.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Gameplay
{
    public class HeroHealth : MonoBehaviour, IHealth
    {
        [SerializeField]
        private HeroStatsManager heroStats;

        private void Awake()
        {
            AddToDictionary();
        }

        public HeroStatsManager HeroStats
        {
            get
            {
                // Falls back to the HeroStatsManager on the same object when none is assigned, and
                // keeps it for later reads.
                if (heroStats == null)
                {
                    heroStats = GetComponent<HeroStatsManager>();
                }
                return heroStats;
            }
        }

        public void AddToDictionary()
        {
        }

        public void TakeDamage(float damage, float critRate, EffectType effect)
        {
            Debug.Log(string.Format("{0} take {1} damage, {2}% crit, {3}", gameObject.name, damage, critRate, effect));
        }
    }
}

/*
 * Shows ally and enemy hero health as fractions of their starting totals on two sliders. Start is
 * a coroutine: after one frame it records both totals as the baseline, waits two seconds, then
 * updates the sliders every 0.2 seconds until the game is over.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Gameplay
{
    public class ArmyHealthShower : MonoBehaviour
    {
        protected int totalAllyHealth;
        protected int totalEnemyHealth;
        protected AllyManager allyManager;
        protected EnemyManager enemyManager;
        [SerializeField] protected Slider allyHealth;
        [SerializeField] protected Slider enemyHealth;

        protected virtual void Awake()
        {
            allyManager = GameplayComponentCacher.Instance.AllyManager;
            enemyManager = GameplayComponentCacher.Instance.EnemyManager;
        }

        protected virtual IEnumerator Start()
        {
            // Waits one frame before reading the totals, so they are taken after the first frame
            // rather than during Start.
            yield return null;
            totalAllyHealth = allyManager.GetTotalHeroHealth();
            totalEnemyHealth = enemyManager.GetTotalHeroHealth();

            yield return CommonStaticFields.WaitForSeconds(2);

            while (!GameplayManager.isGameOver)
            {
                yield return CommonStaticFields.WaitForSeconds(0.2f);
                // The float cast avoids integer division, so 450 of 600 gives 0.75 instead of 0.
                allyHealth.value = (float) allyManager.GetCurrentTotalHeroHealth() / totalAllyHealth;
                enemyHealth.value = (float) enemyManager.GetCurrentTotalHeroHealth() / totalEnemyHealth;
            }
        }
    }
}

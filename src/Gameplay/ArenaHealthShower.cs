/*
 * Shows how much of each army's starting hero health remains. It waits one frame, reads both
 * totals once as the 100% baseline, then waits two seconds. After that it recomputes both ratios
 * and their percentage texts every 0.3 seconds until GameplayManager.isGameOver is set.
 */
namespace Gameplay
{
    using System.Collections;
    using UnityEngine;
    using UnityEngine.UI;

    public class ArenaHealthShower : ArmyHealthShower
    {
        [SerializeField]
        protected Text textAllyHealth;
        [SerializeField]
        protected Text textEnemyHealth;

        protected override IEnumerator Start()
        {
            yield return null;
            totalAllyHealth = allyManager.GetTotalHeroHealth();
            totalEnemyHealth = enemyManager.GetTotalHeroHealth();
            
            textAllyHealth.text = "100%";
            textEnemyHealth.text = "100%";

            yield return CommonStaticFields.WaitForSeconds(2.0f);

            while (!GameplayManager.isGameOver)
            {
                yield return CommonStaticFields.WaitForSeconds(0.3f);
                // The float cast keeps the division fractional even if both health totals are
                // integers. For example, 440 of 600 gives 0.7333, which Math.Round shows as
                // "73.3%".
                allyHealth.value = (float)allyManager.GetCurrentTotalHeroHealth() / totalAllyHealth;
                textAllyHealth.text = string.Format("{0}%", System.Math.Round(allyHealth.value * 100f, 1));

                enemyHealth.value = (float)enemyManager.GetCurrentTotalHeroHealth() / totalEnemyHealth;
                textEnemyHealth.text = string.Format("{0}%", System.Math.Round(enemyHealth.value * 100f, 1));

            }
        }
    }
}

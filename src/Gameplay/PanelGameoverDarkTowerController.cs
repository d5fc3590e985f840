using UnityEngine;

namespace Gameplay
{
    // Result panel of a dark-tower floor: shows victory or defeat.
    public class PanelGameoverDarkTowerController : MonoBehaviour
    {
        [SerializeField] private GameObject victoryTitle;
        [SerializeField] private GameObject defeatTitle;

        public bool IsVitory
        {
            set
            {
                victoryTitle.SetActive(value);
                defeatTitle.SetActive(!value);
            }
        }
    }
}

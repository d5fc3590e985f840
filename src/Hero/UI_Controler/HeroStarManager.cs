using UnityEngine;

namespace Hero.UI_Controler
{
    // A row of star images: the first n children are shown.
    public class HeroStarManager : MonoBehaviour
    {
        public void SetStar(int star)
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                transform.GetChild(i).gameObject.SetActive(i < star);
            }
        }
    }
}

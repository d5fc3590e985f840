/*
 * Plays a slideshow. For each sprite, the dark cover fades out, the sprite stays for showTime, and
 * the cover fades back in over fadeTime. After the last slide it waits three seconds and calls
 * GotoMainMenu.
 */
using CommonComponents.Managers;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Home
{
    public class StoryShower : MonoBehaviour
    {
        #region Attributes

        [SerializeField] private Image imageStory;
        [SerializeField] private Image darkCover;
        [SerializeField] private Sprite[] spriteStory;
        public float fadeTime;
        public float showTime;
        #endregion

        #region Unity lifecyle

        private System.Collections.IEnumerator Start()
        {
            for (int i = 0; i < spriteStory.Length; i++)
            {
                // The fade runs alongside the wait, so each slide takes showTime plus fadeTime.
                // For example, three sprites with showTime 4 and fadeTime 1 take 15 seconds before
                // the final 3-second pause.
                darkCover.DOFade(0, fadeTime);
                imageStory.sprite = spriteStory[i];
                yield return CommonStaticFields.WaitForSeconds(showTime);
                darkCover.DOFade(1, fadeTime);
                yield return CommonStaticFields.WaitForSeconds(fadeTime);
            }

            yield return CommonStaticFields.WaitForSeconds(3);
            
            GotoMainMenu();
           
        }

        #endregion

        #region UI event methods

        public void GotoMainMenu()
        {
             
        }
        #endregion
    }
}

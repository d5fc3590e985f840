/*
 * Drives one hero-summon button. Init binds the button to a spawn manager and hero id, sets the
 * icon and shows the button; clicks go through TriggerInvokeHero to spawnManager.InvokeHero. The
 * invoke and dead overlays each run their own countdown coroutine, which shrinks a fill and shows
 * whole seconds, then hides the overlay. OnPending and OnAvailable toggle pendingCover. OnInvoked
 * shows fightingCover, which SetCooldownDead clears.
 */
namespace Gameplay
{
    using UnityEngine;
    using UnityEngine.Events;
    using UnityEngine.UI;
    using Database;
    using Hero.Data;
    using System.Collections;

    public class ButtonInvokeHero : MonoBehaviour
    {
        public Image avatar;
        public Image imgCooldownInvoke;
        public Text txtCooldownInvoke;

        /// <summary>
        /// Handle to the running invoke countdown, null when none runs, so a new cooldown can stop
        /// the old one first.
        /// </summary>
        IEnumerator invokeCoroutine;

        public Image imgCooldownDead;
        public Text txtCooldownDead;

        IEnumerator deadCoroutine;

        public GameObject pendingCover;
        public GameObject fightingCover;

        bool isAvailable;

        HeroSpawnManager spawnManager;
        public HeroId hero;

        public void Init(HeroSpawnManager spawnManager, HeroId heroId)
        {
            this.spawnManager = spawnManager;
            hero = heroId;
            avatar.sprite = DatabaseManager.Instance.HeroDatabaseManager.GetHeroVisual(heroId).HeroIcon;
            gameObject.SetActive(true);
        }

        public void TriggerInvokeHero()
        {
            spawnManager.InvokeHero(hero);
        }

        public void SetCooldownInvoke(float cooldownInvoke)
        {
            // Stopping the old coroutine keeps two countdowns from writing to the same image and
            // text; the new one restarts at full fill.
            if (invokeCoroutine != null)
            {
                StopCoroutine(invokeCoroutine);
            }
            invokeCoroutine = DoInvokeCooldown(cooldownInvoke);
            StartCoroutine(invokeCoroutine);
        }

        public void SetCooldownDead(float cooldownDead)
        {
            // Removes the cover that OnInvoked showed before the death countdown begins.
            fightingCover.SetActive(false);
            if (deadCoroutine != null)
            {
                StopCoroutine(deadCoroutine);
            }
            deadCoroutine = DoDeadCooldown(cooldownDead);
            StartCoroutine(deadCoroutine);
        }

        IEnumerator DoInvokeCooldown(float cooldownInvoke)
        {
            // elapse counts down from the full cooldown, and fill is elapse / cooldownInvoke, so 5
            // seconds with 2 gone gives 0.6. A cooldown of 0 or less skips the loop and hides the
            // overlay at once.
            float elapse = cooldownInvoke;
            int displayText = Mathf.RoundToInt(elapse);
            imgCooldownInvoke.fillAmount = 1;
            txtCooldownInvoke.text = displayText.ToString();
            imgCooldownInvoke.gameObject.SetActive(true);
            while (elapse > 0)
            {
                imgCooldownInvoke.fillAmount = elapse / cooldownInvoke;
                int tempDisplayText = Mathf.RoundToInt(elapse);
                // Text is rewritten only when the rounded seconds change, for example from 5 at
                // 4.6 to 4 at 4.4.
                if (displayText != tempDisplayText)
                {
                    txtCooldownInvoke.text = tempDisplayText.ToString();
                    displayText = tempDisplayText;
                }
                // The wait comes before the subtraction, so the first frame shows full fill. The
                // loop ends once elapse reaches 0 or below, and it may show "0" while 0.5 or less
                // remains.
                yield return null;
                elapse -= Time.deltaTime;
            }
            OnCooldownInvokeRefreshed();
        }

        IEnumerator DoDeadCooldown(float cooldownDead)
        {
            // Same countdown as DoInvokeCooldown, driving the dead overlay instead.
            float elapse = cooldownDead;
            int displayText = Mathf.RoundToInt(elapse);
            int tempDisplayText = displayText;
            imgCooldownDead.fillAmount = 1;
            txtCooldownDead.text = displayText.ToString();
            imgCooldownDead.gameObject.SetActive(true);
            while (elapse > 0)
            {
                imgCooldownDead.fillAmount = elapse / cooldownDead;
                tempDisplayText = Mathf.RoundToInt(elapse);
                if (displayText != tempDisplayText)
                {
                    txtCooldownDead.text = tempDisplayText.ToString();
                    displayText = tempDisplayText;
                }
                yield return null;
                elapse -= Time.deltaTime;
            }
            OnCooldownDeadRefreshed();
        }

        private void OnCooldownInvokeRefreshed()
        {
            imgCooldownInvoke.gameObject.SetActive(false);
            // Clearing the handle marks that no invoke countdown is running.
            invokeCoroutine = null;
        }

        private void OnCooldownDeadRefreshed()
        {
            imgCooldownDead.gameObject.SetActive(false);
            deadCoroutine = null;
        }

        public void OnAvailable()
        {
            pendingCover.SetActive(false);
        }

        public void OnInvoked()
        {
            fightingCover.SetActive(true);
        }

        public void OnDead()
        {

        }

        public void OnPending()
        {
            pendingCover.SetActive(true);
        }
    }
}

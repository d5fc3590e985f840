/*
 * Base button for choosing a spell before battle. It holds the spell type, its description visual
 * and a lock state shown by a Spine lock animation. Awake hooks the ETCButton release to
 * OnClicked, which dispatches the unlock popup event only while the spell is locked. Init sets the
 * lock flag and shows or hides the lock graphic. PlayAnimationUnlock plays the lock's Die
 * animation and hides the lock afterwards.
 */
using GameEvent;
using Gameplay;
using Newtonsoft.Json.Linq;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

namespace MapSystem.UI_Controler.PrepareBattlePanel
{
    public class SpellButton : MonoBehaviour
    {
        [SerializeField]
        protected SpellType spell;
        [SerializeField]
        protected RectTransform rectTrans;

        [SerializeField] protected SpellVisual spellVisual = new SpellVisual();

        [SerializeField]
        protected SkeletonGraphic lockAnimation;
        [SerializeField]
        protected bool isUnlock;
        
        private ETCButton button;


        public RectTransform RectTransform
        {
            get
            {
                return rectTrans;
            }
        }

        public bool IsUnlock
        {
            get
            {
                return isUnlock;
            }

            set
            {
                isUnlock = value;
            }
        }

        /// <summary>
        /// GetComponent has to find an ETCButton on the same object; otherwise the listener call on
        /// the null result throws.
        /// </summary>
        void Awake()
        {
            button = GetComponent<ETCButton>();
            button.onUp.AddListener(OnClicked);
        }
        public void Init(bool unlock)
        {

            isUnlock = unlock;
            lockAnimation.gameObject.SetActive(!isUnlock);
        }
        
        public void PlayAnimationUnlock()
        {
            // Does nothing unless isUnlock is already true, so the flag must be set through Init
            // or IsUnlock first.
            if (isUnlock)
            {
                lockAnimation.AnimationState.SetAnimation(0, "Die", false);

                // Invoke finds DisableTheLock by name after 1.2 s, giving the animation time to
                // play. Renaming that method stops the lock from being hidden, with no compile
                // error.
                Invoke("DisableTheLock", 1.2f);
            }
        }

        void DisableTheLock()
        {
            lockAnimation.gameObject.SetActive(false);

        }

        public SpellType SelectThisSpell()
        {
            return spell;
        }


        private void OnClicked()
        {

            if (isUnlock == false)
            {
                EventDispatcherPortal.Dispatch(new GameEvent.Events.Spell.OpenPopupUnlockSpellEvent(spell));
            }
        }
        /// <summary>
        /// Virtual so a subclass can return a different visual; the base returns the serialized
        /// spellVisual that the subclasses' Start methods edit.
        /// </summary>
        public virtual SpellVisual SpellVisual
        {
            get
            {
                return spellVisual;
            }
        }

    }
}

/*
 * Plays one-shot or looping Spine animations on an effect object and forwards the Spine events
 * keyed in them to inspector-assigned UnityEvents. One of the Init overloads caches the skeleton's
 * AnimationState. SetAnimation, SetTrackEntryAnimation and GetTrackTime then read that cached
 * state on track 0. Each SetAnimation variant subscribes Entry_Event to the TrackEntry it starts,
 * so only animations started through those methods reach the UnityEvents. SetTrackEntryAnimation
 * hands its entry back without that routing.
 */
using UnityEngine;
using Spine.Unity;
using Spine;
using UnityEngine.Events;

namespace Gameplay
{
    public class SpineEffectAnimationEventTrigger : MonoBehaviour
    {
        #region Varibles
        [SerializeField]
        private SkeletonAnimation skeletonAnimation;

        /// <summary>
        /// Cached by Init and null until one of the Init overloads runs, so methods reading it must
        /// be called after Init.
        /// </summary>
        private Spine.AnimationState animState;

        [SerializeField]
        private UnityEvent eventName1, eventName2, eventName3;
        [SerializeField]
        private UnityEvent otherEvent;


        #endregion

        #region Properties

        public Vector3 position
        {
            get => transform.position;
            set => transform.position = value;
        }

        public Vector3 localScale
        {
            get => transform.localScale;
            set => transform.localScale = value;
        }

        public bool IsActive => gameObject.activeSelf;

        #endregion

        #region Functions
        public void Init()
        {
            animState = skeletonAnimation.AnimationState;
        }

        public void Init(bool active)
        {
            animState = skeletonAnimation.AnimationState;
            gameObject.SetActive(active);
        }

        public void Init(Transform parent, bool active = false)
        {
            transform.SetParent(parent);
            animState = skeletonAnimation.AnimationState;
            gameObject.SetActive(active);
        }

        public void SetParent(Transform parent)
        {
            transform.SetParent(parent);
        }

        public void SetActive(bool active)
        {
            gameObject.SetActive(active);
        }

        public void SetAnimation(bool active, string animationName = "animation", bool loop = false)
        {
            if (active)
                gameObject.SetActive(true);
            TrackEntry te = animState.SetAnimation(0, animationName, loop);
            // The handler is attached to this entry only; every call starts a new entry and
            // subscribes that one again.
            te.Event += Entry_Event;
        }

        /// <summary>
        /// Reads AnimationState straight from the skeleton instead of the cached field, so it also
        /// works before Init has run.
        /// </summary>
        public void SetAnimationWithoutAnimState(bool active, string animationName = "animation", bool loop = false)
        {
            if (active)
                gameObject.SetActive(true);
            TrackEntry te = skeletonAnimation.AnimationState.SetAnimation(0, animationName, loop);
            te.Event += Entry_Event;
        }

        public void SetAnimation(string animationName = "animation", bool loop = false)
        {
            TrackEntry te = animState.SetAnimation(0, animationName, loop);
            te.Event += Entry_Event;
        }

        /// <summary>
        /// Add event to animation response to event in spine editor
        /// </summary>
        /// <param name="trackEntry">Track entry that raised the event</param>
        /// <param name="e">spine currently event from animation state</param>
        private void Entry_Event(TrackEntry trackEntry, Spine.Event e)
        {
            // Spine events named "1", "2" and "3" fire the three numbered UnityEvents. Any other
            // event name fires otherEvent.
            switch (e.data.name)
            {
                case "1":
                    eventName1.Invoke();
                    break;
                case "2":
                    eventName2.Invoke();
                    break;
                case "3":
                    eventName3.Invoke();
                    break;
                default:
                    otherEvent.Invoke();
                    break;
            }
        }

        /// <summary>
        /// Returns the entry so the caller can attach its own handlers; Entry_Event is not
        /// subscribed here.
        /// </summary>
        public TrackEntry SetTrackEntryAnimation(bool active, string animationName = "animation", bool loop = false)
        {
            if (active)
                gameObject.SetActive(true);
            return animState.SetAnimation(0, animationName, loop);
        }

        /// <summary>
        /// Get track time of current animation
        /// </summary>
        /// <returns></returns>
        public float GetTrackTime()
        {
            // Needs an animation on track 0, because GetCurrent(0) returns null when the track is
            // empty.
            return animState.GetCurrent(0).TrackTime;
        }
        #endregion
    }
}

/*
 * Makes a Spine UI character play a random one of three animations when tapped, then return to a
 * looping Idle. Awake wires the button to PlayAnimation, which queues the animation on track 1 and
 * hooks its completion to Entry_End.
 */
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace Hero.UI_Controler
{
    public class PlayRandomAnimation:MonoBehaviour
    {
        [SerializeField] private SkeletonGraphic _skeletonGraphic;
        [SerializeField] private Button _btnTapHandler;

        private string[] animationNames = {"Victory", "Move", "Atk1"};

        /// <summary>
        /// Both components fall back to ones on the same GameObject when they are not assigned in
        /// the inspector.
        /// </summary>
        private void Awake()
        {
            if (_skeletonGraphic == null)
            {
                _skeletonGraphic = GetComponent<SkeletonGraphic>();
            }

            if (_btnTapHandler == null)
            {
                _btnTapHandler = GetComponent<Button>();

            }
            _btnTapHandler.onClick.AddListener(PlayAnimation);

        }

        public void PlayAnimation()
        {
            if (_skeletonGraphic == null)
            {
                _skeletonGraphic = GetComponent<SkeletonGraphic>();
                if (_skeletonGraphic == null)
                {
                    return;
                }
            }
            if (_skeletonGraphic.SkeletonDataAsset != null)
            {
                TrackEntry entry = new TrackEntry();
                try
                {
                    // Random.Range with int arguments excludes the upper bound, so the index runs
                    // from 0 to 2.
                    entry = _skeletonGraphic.AnimationState.AddAnimation(1, animationNames[Random.Range(0, animationNames.Length)],
                        false,0);
                }
                catch
                {
                    // Falls back to Move if the first call throws, for instance when the skeleton
                    // has no animation of the picked name.
                    entry = _skeletonGraphic.AnimationState.AddAnimation(1, "Move",
                        false,0);
                }

                if (entry != null)
                {
                    entry.Complete += Entry_End;
                }
            }
        }

        /// <summary>
        /// When each queued entry completes, track 1 is switched to a looping Idle.
        /// </summary>
        private void Entry_End(TrackEntry trackEntry)
        {
            _skeletonGraphic.AnimationState.SetAnimation(1, "Idle", true);
        }
    }

}

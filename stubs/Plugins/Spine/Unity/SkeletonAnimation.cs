// Stand-in for spine-unity's SkeletonAnimation: a component whose Update advances its AnimationState by Time.deltaTime * timeScale (nothing is drawn).
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonAnimation : MonoBehaviour
    {
        public SkeletonDataAsset skeletonDataAsset;
        public float timeScale = 1f;

        private AnimationState animationState;
        private Skeleton skel;

        // Built on first use, so a state exists even before Awake has run.
        public AnimationState AnimationState
        {
            get
            {
                Initialize(false);
                return animationState;
            }
        }

        public AnimationState state => AnimationState;

        public Skeleton skeleton
        {
            get
            {
                Initialize(false);
                return skel;
            }
        }

        public void Initialize(bool overwrite)
        {
            if (animationState != null && !overwrite) return;
            animationState = new AnimationState(skeletonDataAsset);
            skel = new Skeleton();
        }

        public void ClearState() => animationState?.ClearTracks();

        protected virtual void Awake() => Initialize(false);

        protected virtual void Update() => animationState?.Update(Time.deltaTime * timeScale);
    }
}

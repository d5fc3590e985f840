// Stand-in for spine-unity's SkeletonGraphic (a UI graphic): starts startingAnimation on Initialize; Update advances its AnimationState by Time.deltaTime * timeScale.
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonGraphic : UnityEngine.UI.MaskableGraphic
    {
        public SkeletonDataAsset skeletonDataAsset;
        public string initialSkinName;
        public string startingAnimation;
        public bool startingLoop;
        public float timeScale = 1f;

        private AnimationState animationState;

        public SkeletonDataAsset SkeletonDataAsset => skeletonDataAsset;

        // Built on first use, so a state exists even before Awake has run.
        public AnimationState AnimationState
        {
            get
            {
                Initialize(false);
                return animationState;
            }
        }

        public void Initialize(bool overwrite)
        {
            if (animationState != null && !overwrite) return;
            animationState = new AnimationState(skeletonDataAsset);
            if (!string.IsNullOrEmpty(startingAnimation)) animationState.SetAnimation(0, startingAnimation, startingLoop);
        }

        protected virtual void Awake() => Initialize(false);

        protected virtual void Update() => animationState?.Update(Time.deltaTime * timeScale);
    }
}

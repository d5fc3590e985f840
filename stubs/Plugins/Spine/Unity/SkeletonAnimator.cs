// Stand-in for spine-unity's SkeletonAnimator (Mecanim-driven skeleton): only its skeleton is read.
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonAnimator : MonoBehaviour
    {
        private Skeleton skel;

        public Skeleton skeleton => skel ?? (skel = new Skeleton());
    }
}

// Stand-in for spine-unity's SkeletonExtensions.SetColor: tints the skeleton.
using UnityEngine;

namespace Spine.Unity
{
    public static class SkeletonExtensions
    {
        public static void SetColor(this Skeleton skeleton, Color32 color)
        {
            skeleton.R = color.r / 255f;
            skeleton.G = color.g / 255f;
            skeleton.B = color.b / 255f;
            skeleton.A = color.a / 255f;
        }
    }
}

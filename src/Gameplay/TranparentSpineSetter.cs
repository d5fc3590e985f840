/*
 * Resets the Spine skeleton colour to opaque white each time the object is enabled, clearing any
 * tint or alpha fade left on it.
 */
using UnityEngine;
using Spine;
using Spine.Unity;

namespace Gameplay
{
    public class TranparentSpineSetter : MonoBehaviour
    {
        [SerializeField]
        private SkeletonAnimator spineMecanim;

        private Color32 origin = new Color32(255, 255, 255, 255);

        private void OnEnable()
        {
            spineMecanim.skeleton.SetColor(origin);
        }
    }
}

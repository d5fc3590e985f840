/*
 * Places the left and right boundary objects at given x positions and publishes those x values as
 * static Left and Right, so one shared pair is visible to all code.
 */
using UnityEngine;

namespace Gameplay
{
    public class BackgroundBoundaries : MonoBehaviour
    {
        [SerializeField] private Transform leftBound;
        [SerializeField] private Transform rightBound; 
        
        public static float Left { get; private set; }
        public static float Right { get; private set; }

        public void SetBoundariesPosition(float left, float right)
        {
            Left = left;
            Right = right;

            leftBound.position = new Vector3(left, 0, 0);
            rightBound.position = new Vector3(right, 0, 0);
            
            // Unparenting keeps the bounds at their world x even if this object later moves; the
            // last call sets the static values.
            leftBound.SetParent(null);
            rightBound.SetParent(null);
        }
    }
}

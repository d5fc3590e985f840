/*
 * Clamps a position's x into a fixed horizontal range of -16 to 16, with y and z unchanged; it is
 * static and keeps no state.
 */
using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine;

namespace Gameplay
{
    public class BackgroundController : MonoBehaviour
    {
        private const float leftBound = -16;
        private const float rightBound = 16;

        public static Vector3 ClampPositionWithinArea(Vector3 position)
        {
            var outPosition = position;
            // Example: x 20 becomes 16, x -3 stays -3.
            outPosition.x = Mathf.Clamp(outPosition.x, leftBound, rightBound);
            return outPosition;
        }
    }
}

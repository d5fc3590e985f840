/*
 * Moves a character between paired team layers: the ally side turns layer 10 into 8 and 11 into 9,
 * and the enemy side does the reverse. Any other layer is left unchanged, and applying the same
 * side twice has no further effect.
 */
using UnityEngine;

namespace Gameplay
{
    public class CharacterLayerSetter : MonoBehaviour
    {
        public void SetRightLayer(bool isAlly)
        {
            if (isAlly)
                SetLayerAsAlly();
            else
                SetLayerAsEnemy();
        }

        public void SetLayerAsAlly()
        {
            if (gameObject.layer == 10)
            {
                gameObject.layer = 8;
            }
            else if (gameObject.layer == 11)
            {
                gameObject.layer = 9;
            }
        }

        public void SetLayerAsEnemy()
        {
            if (gameObject.layer == 8)
            {
                gameObject.layer = 10;
            }
            else if (gameObject.layer == 9)
            {
                gameObject.layer = 11;
            }
        }
    }
}

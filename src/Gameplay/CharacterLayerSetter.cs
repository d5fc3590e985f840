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
            if (gameObject.layer == CommonStaticFields.enemyBodyLayer)
            {
                gameObject.layer = CommonStaticFields.allyBodyLayer;
            }
            else if (gameObject.layer == CommonStaticFields.enemyAttackerLayer)
            {
                gameObject.layer = CommonStaticFields.allyAttackerLayer;
            }
        }

        public void SetLayerAsEnemy()
        {
            if (gameObject.layer == CommonStaticFields.allyBodyLayer)
            {
                gameObject.layer = CommonStaticFields.enemyBodyLayer;
            }
            else if (gameObject.layer == CommonStaticFields.allyAttackerLayer)
            {
                gameObject.layer = CommonStaticFields.enemyAttackerLayer;
            }
        }
    }
}

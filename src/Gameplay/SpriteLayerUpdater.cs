/*
 * Sorts a sprite by a target's height so that lower objects draw in front. The target's y is
 * multiplied by 100, truncated and negated, then offsetLayer is added: y = 1.234 with offset 5
 * gives -123 + 5 = -118. The order is applied on enable and once more 0.1 s later.
 */
using UnityEngine;

namespace Gameplay
{
    public class SpriteLayerUpdater : MonoBehaviour
    {
        #region Variables

        /// <summary>
        /// this is the target that track the sprite layer every updating
        /// </summary>
        [SerializeField]
        private Transform target;

        [SerializeField]
        private SpriteRenderer spriteRenderer;

        [SerializeField]
        private int offsetLayer;

        #endregion

        #region Methodes
        private void OnEnable()
        {
            SetLayer();
            Invoke("SetLayer", 0.1f);
        }

        private void SetLayer()
        {            
            spriteRenderer.sortingOrder = -(int)(target.position.y * 100) + offsetLayer;
        }
        #endregion
    }
}

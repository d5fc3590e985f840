/*
 * Gives a background layer a parallax effect: each frame its local x follows the camera's local x
 * scaled by lengthRate, and y and z are left alone.
 */
using UnityEngine;

namespace Gameplay
{
    public class BackLayerMovement : MonoBehaviour
    {
        private Transform trans;
        private Transform cameraTransform;

        [SerializeField] 
        private float lengthRate = 0.7f;
        
        private void Awake()
        {
            trans = transform;
            cameraTransform = GameplayComponentCacher.Instance.CamFollow.transform;
        }

        /// <summary>
        /// LateUpdate reads the camera position after movement done in Update this frame.
        /// </summary>
        private void LateUpdate()
        {
            trans.localPosition = new Vector3(
                cameraTransform.localPosition.x * lengthRate,
                trans.localPosition.y,
                trans.localPosition.z);
        }
    }
}

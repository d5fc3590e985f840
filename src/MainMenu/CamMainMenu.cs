/*
 * Pans the menu camera horizontally by touch drag and moves two background layers by a fraction of
 * its x position to give parallax. The component stays disabled except between OnDragStart and
 * OnDragEnd, so Update runs only during a drag. Each frame, the moving touch's offset from the
 * start point, scaled by dragSpeed, shifts the camera the other way.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

namespace MainMenu
{
    public class CamMainMenu : MonoBehaviour
    {
        #region Attribute

        private Transform thisTransform;
        [SerializeField] private Transform behindLayerTransform;
        [SerializeField] private Transform midLayerTransform;

        /// <summary>
        /// World x limits for the camera; for example, a drag that would reach x 14 is held at
        /// 12.5.
        /// </summary>
        [SerializeField] private Vector2 clampX = new Vector2(-12.5f, 12.5f);
        /// <summary>
        /// A layer's local x is the camera's local x times its rate. With the camera at x 10, the
        /// back layer sits at 5 and the middle layer at 8.
        /// </summary>
        [SerializeField] private float behindLengthRate = 0.5f;
        [SerializeField] private float midLengthRate = 0.8f;
        [SerializeField] private float dragSpeed = 3f;

        private Vector3 dragOrigin = Vector3.zero;

        #endregion

        #region Unity lifecyle

        private void Start()
        {
            thisTransform = transform;
            UpdateBackLayer();
            UpdateMidLayer();
            // The layers are aligned once, and then Update stays off until a drag starts.
            enabled = false;
        }

        private void Update()
        {
            ManualDragCam();
            UpdateBackLayer();
            UpdateMidLayer();
        }

        private void UpdateBackLayer()
        {
            behindLayerTransform.localPosition = new Vector3(thisTransform.localPosition.x * behindLengthRate,
                behindLayerTransform.localPosition.y,
                behindLayerTransform.localPosition.z);
        }

        private void UpdateMidLayer()
        {
            midLayerTransform.localPosition = new Vector3(thisTransform.localPosition.x * midLengthRate,
                midLayerTransform.localPosition.y,
                midLayerTransform.localPosition.z);
        }

        public void OnDragStart()
        {
            if (Input.touchCount > 0)
            {
                switch (Input.GetTouch(0).phase)
                {
                    case TouchPhase.Began:
                        // The origin is recorded only when the touch begins, so later frames
                        // measure from this fixed point.
                        dragOrigin = GetWorldPosition(Input.GetTouch(0).position);
                        break;
                }
            }

            enabled = true;
        }

        private void ManualDragCam()
        {
            Vector3 raw = Vector3.zero;
            Vector3 dr = Vector3.zero;

            if (Input.touchCount > 0)
            {
                switch (Input.GetTouch(0).phase)
                {
                    case TouchPhase.Moved:
                        raw = GetWorldPosition(Input.GetTouch(0).position) - dragOrigin;
                        break;
                }
            }

            // Only x moves. For example, a 0.2-unit finger offset with dragSpeed 3 shifts the
            // camera 0.6 units along its negative x axis. Without a moving touch, raw stays zero
            // and the camera holds still.
            dr = new Vector3(raw.x * dragSpeed, 0, 0);
            thisTransform.Translate(-dr, Space.Self);

            thisTransform.position = new Vector3(Mathf.Clamp(thisTransform.position.x, clampX.x, clampX.y),
                thisTransform.position.y, thisTransform.position.z);
        }

        public void OnDragEnd()
        {
            enabled = false;
        }

        private Vector3 GetWorldPosition(Vector3 mousePosition)
        {
            return Camera.main.ScreenToWorldPoint(mousePosition);
        }

        #endregion
    }
}

using UnityEngine;

namespace Tutorial
{
    // The pointing finger: placed beside its target at the given distance and direction, it
    // follows the target until it is fixed where it is.
    public class TutorialFinger : MonoBehaviour
    {
        private RectTransform _target;
        private Vector3 _offset;

        public void PointAt(RectTransform target, bool isWorldSpace, int direction, float distance)
        {
            _target = target;
            var angle = direction * 45f * Mathf.Deg2Rad;
            _offset = direction == (int) RotateDirection.None ? Vector3.zero : new Vector3(-(float) System.Math.Sin(angle), (float) System.Math.Cos(angle), 0f) * distance;
            gameObject.SetActive(true);
            Follow();
        }

        public void FixAnchor()
        {
            _target = null;
        }

        public void Hide()
        {
            _target = null;
            gameObject.SetActive(false);
        }

        private void LateUpdate()
        {
            Follow();
        }

        private void Follow()
        {
            if (_target != null) transform.position = _target.position + _offset;
        }
    }
}

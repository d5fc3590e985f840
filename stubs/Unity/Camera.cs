// Stand-in for UnityEngine.Camera (Unity engine): an orthographic camera; Camera.main is the first enabled one.
using System.Linq;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;

        public static Camera main => FindObjectsOfType(typeof(Camera)).Cast<Camera>().FirstOrDefault(c => c.enabled);

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float unit = orthographicSize * 2f / Screen.height;
            var c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * unit, c.y + (p.y - Screen.height / 2f) * unit, c.z + p.z);
        }
    }
}

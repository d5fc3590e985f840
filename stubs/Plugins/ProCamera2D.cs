// Stand-in for the ProCamera2D camera component (held by the camera-state classes; no member is called).
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
    public class ProCamera2D : MonoBehaviour { }
}

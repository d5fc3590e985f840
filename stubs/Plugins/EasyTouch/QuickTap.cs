// Stand-in for EasyTouch's QuickTap component (HedgehogTeam.EasyTouch): its onTap event is raised with a Gesture by whoever taps.
using UnityEngine;
using UnityEngine.Events;

namespace HedgehogTeam.EasyTouch
{
    public class QuickTap : MonoBehaviour
    {
        public class OnTap : UnityEvent<Gesture> { }

        public OnTap onTap = new OnTap();
    }

    public class Gesture { }
}

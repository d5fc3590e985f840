using System;
using UnityEngine;

namespace Gameplay
{
    [Serializable]
    public struct SPushEffect
    {
        public float speed;
        public float pushTime;
        public Vector3 pushPoint;
        public float stunDuration;
    }
}

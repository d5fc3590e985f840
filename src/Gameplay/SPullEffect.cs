using System;
using UnityEngine;

namespace Gameplay
{
    [Serializable]
    public struct SPullEffect
    {
        public Vector3 desPosition;
        public float speed;
        public float deltaX;
        public float stunDuration;
    }
}

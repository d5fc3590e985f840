using System;

namespace Gameplay
{
    [Serializable]
    public struct SKnockEffect
    {
        public float v0;
        public float duration;
    }
}

using System;

namespace Gameplay
{
    [Serializable]
    public struct SShakeScreenEffect
    {
        public float duration;
        public float strength;
        public int vibrato;
    }
}

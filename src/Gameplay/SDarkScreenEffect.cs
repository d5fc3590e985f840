using System;

namespace Gameplay
{
    [Serializable]
    public struct SDarkScreenEffect
    {
        public float fadeSpeed;
        public float darkDuration;
    }
}

using System;

namespace Gameplay
{
    [Serializable]
    public struct SBadEffect
    {
        public EffectType effectType;
        public float duration;
    }
}

using System;

namespace Gameplay
{
    [Serializable]
    public struct SValueAndDurationSkill
    {
        public float value;
        public float duration;
    }
}

using System;

namespace Gameplay
{
    [Serializable]
    public struct SStatEffect
    {
        public ECharacterStat stat;
        public float value;
        public ValueType valueType;
        public float duration;
    }
}

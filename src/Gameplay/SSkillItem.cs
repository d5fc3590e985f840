using System;

namespace Gameplay
{
    [Serializable]
    public struct SSkillItem
    {
        public string skillName;
        public int skillLevel;
    }
}

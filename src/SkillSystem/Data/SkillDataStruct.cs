/*
 * Two plain value pairs: a skill effect's duration and value, and a skill's display name and
 * description.
 */
namespace SkillSystem.Data
{
    public struct SkillEffectStruct
    {
        public float Duration;
        public float Value;

        public SkillEffectStruct(float duration, float value)
        {
            Duration = duration;
            Value = value;
        }
    }

    public struct SkillTextDataStruct
    {
        public string Name;
        public string Desc;

        public SkillTextDataStruct(string name, string desc)
        {
            Name = name;
            Desc = desc;
        }
    }
}

using System.Collections.Generic;

namespace Gameplay.Combat
{
    public interface ISkillComponent : ICharacterComponent
    {
        void GetSkillLevel(List<int> levelSkill);
    }
}

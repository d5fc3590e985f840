using UnityEngine;

namespace Gameplay
{
    public interface ISkillAffecter
    {
        void SetAffacterStuff(ISkill affecter);
        void OnTriggerEnter2D(Collider2D col);
    }
}

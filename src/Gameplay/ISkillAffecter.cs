using UnityEngine;

namespace Gameplay
{
    public interface ISkillAffecter
    {
        void OnTriggerEnter2D(Collider2D col);
    }
}

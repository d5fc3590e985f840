/*
 * Base class for skills that come from items and attach to a hero. InitSkill stores the hero's
 * stats and skill managers, parents this object to the hero at its local origin, stores the level,
 * and then calls GetSkillData. That order lets subclasses read level-based data once skillLevel is
 * set.
 */
using UnityEngine;

namespace Gameplay
{
    public class ItemSkill : MonoBehaviour
    {
        public const string path = "SkillItem/";
        protected HeroComponents cacheComponents;
        protected StatsManager statManager;
        protected HeroSkillManager skillManager;
        [SerializeField] protected int skillLevel;
        [SerializeField] protected bool isAvailable;
        [SerializeField] protected float cooldown;

        public virtual void InitSkill(HeroComponents components, int skillLevel)
        {
            cacheComponents = components;
            statManager = components.StatsManager;
            skillManager = components.HeroSkillManager;
            transform.parent = cacheComponents.Trans;
            transform.localPosition = Vector3.zero;
            this.skillLevel = skillLevel;
            // Called last, because overrides read skillLevel and the stored managers.
            GetSkillData();
        }

        protected virtual void GetSkillData()
        { }
    }
}

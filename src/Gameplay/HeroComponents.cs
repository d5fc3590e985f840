/*
 * Hero-specific component hub built on CharacterComponents. It exposes the hero's controller,
 * stats manager, skill manager and transform, and in Start subscribes HandleOnCharacterDie to the
 * controller's death action. It also creates skill items from Resources prefabs.
 */
using UnityEngine;
using Spine.Unity;

namespace Gameplay
{
    public class HeroComponents : CharacterComponents
    {
        [Space(20)]
        [SerializeField]
        private HeroController heroController;
        [SerializeField]
        private HeroStatsManager heroStatsManager;

        [SerializeField]
        private HeroSkillManager heroSkillManager;

        public HeroController HeroController => heroController;
        public HeroStatsManager HeroStatsManager => heroStatsManager;
        public Transform HeroTransform => trans;
        public HeroSkillManager HeroSkillManager => heroSkillManager;

        private void Start()
        {
            heroController.OnDieAction += HandleOnCharacterDie;
        }

        /// <summary>
        /// Daily, world and event bosses get no health bar; every other character type uses the
        /// base behaviour.
        /// </summary>
        public override void GetHealthBar(bool isAlly)
        {
            if (statsManager.CharacterType == ECharacterType.DailyBoss
                || statsManager.CharacterType == ECharacterType.WorldBoss
                || statsManager.CharacterType == ECharacterType.EventBoss)
            {
                return;
            }

            base.GetHealthBar(isAlly);
        }

        public void AddSkillItem(SSkillItem skillItem)
        {
            // Loads the prefab from Resources at SkillItem/<skillName>. An unknown name loads null
            // and nothing is created; otherwise the new instance is initialised with this hero and
            // the item's level.
            ItemSkill prefab = Resources.Load<ItemSkill>("SkillItem/" + skillItem.skillName);
            if (prefab != null)
            {
                ItemSkill skill = Instantiate(prefab);
                skill.InitSkill(this, skillItem.skillLevel);
            }
        }
    }
}

/*
 * Passes the character's lifecycle calls on to each Skill in its serialized list, in list order.
 * It also passes the character's death on to them. It subscribes to the stat component's death
 * event at spawn and unsubscribes when that event arrives, so each spawn adds one subscription
 * that the next death removes.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Gameplay.Combat
{
    public class SkillComponent : MonoBehaviour, ISkillComponent
    {
        [SerializeField] protected List<Skill> skills;

        protected ICharacter character;

        public virtual void OnInitComponent(ICharacter characteManager)
        {
            character = characteManager;
            foreach (var skill in skills)
            {
                skill.OnInitSkill(character);
            }  
        }

        public virtual void OnCharacterDead()
        {
            // Removes the subscription added in OnCharacterSpawned before the skills are told.
            character.StatComponent.OnCharacterDead -= OnCharacterDead;
            foreach (var skill in skills)
            {
                skill.OnCharacterDead();
            }  
        }

        public virtual void OnAwakeComponent()
        {
            foreach (var skill in skills)
            {
                skill.OnAwakeSkill();
            }  
        }

        public virtual void OnEnableComponent()
        {
            foreach (var skill in skills)
            {
                skill.OnEnableSkill();
            }    
        }

        public virtual void OnStartComponent()
        {
            foreach (var skill in skills)
            {
                skill.OnStartSkill();
            }    
        }

        /// <summary>
        /// Per-frame calls stop here: skills get no update from this component.
        /// </summary>
        public virtual void OnUpdateComponent(float deltaTime)
        {
        }

        public virtual void OnDisableComponent()
        {
            foreach (var skill in skills)
            {
                skill.OnDisableSkill();
            }   
        }

        public virtual void OnCharacterSpawned()
        {
            character.StatComponent.OnCharacterDead += OnCharacterDead;
            foreach (var skill in skills)
            {
                skill.OnCharacterSpawned();
            }    
        }

        /// <summary>
        /// Pairs levels with skills by index: levels [2,1,4] give skills[0] level 2. The list needs
        /// at least as many entries as skills or indexing throws; extra entries are ignored.
        /// </summary>
        public virtual void GetSkillLevel(List<int> levelSkill)
        {
            for (int i = 0; i < skills.Count; i++)
            {
                skills[i].GetSkillLevel(levelSkill[i]);
            }
        }
    }
}

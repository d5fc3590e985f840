/*
 * Holds a character's two 2D box colliders. At init the soft body is registered in the collider
 * dictionary against the character's stat component. At spawn its layer is set for the character's
 * side and it is enabled. OnInitComponent must run before OnCharacterSpawned, because spawn reads
 * the stored character.
 */
using UnityEngine;

namespace Gameplay.Combat
{
    public class BodyComponent : MonoBehaviour
    {
        [SerializeField]
        protected BoxCollider2D softBody;
        [SerializeField]
        protected BoxCollider2D hardBody;
        
        private ICharacter character;
        public virtual void OnInitComponent(ICharacter character)
        {
            this.character = character;
            // Lets whatever looks up the soft body collider reach this character's stat component.
            ColliderDictionary.AddAffectReceiver(softBody, character.StatComponent);
        }

        public virtual void OnCharacterSpawned()
        {
            SetCharacterBodyLayer(character.IsAlly);
            EnableSoftBody(true);
        }

        
        /// <summary>
        /// Character turns this off on death.
        /// </summary>
        public void EnableSoftBody(bool isEnable)
        {
            softBody.enabled = isEnable;
        }  
        
        public void EnableHardBody(bool isEnable)
        {
            hardBody.enabled = isEnable;
        }

        public void SetCharacterBodyLayer(bool isAlly)
        {
            if (isAlly)
            {
                SetLayerAsAlly();
            }
            else
            {
                SetLayerAsEnemy();
            }
        }

        private void SetLayerAsAlly()
        {
            // Only the soft body's layer is switched, and only from the enemy body or attacker
            // layer to the matching ally layer; any other layer is left as it is.
            if (softBody.gameObject.layer == CommonStaticFields.enemyBodyLayer)
            {
                softBody.gameObject.layer = CommonStaticFields.allyBodyLayer;
            }
            else if (softBody.gameObject.layer == CommonStaticFields.enemyAttackerLayer)
            {
                softBody.gameObject.layer = CommonStaticFields.allyAttackerLayer;
            }
        }

        private void SetLayerAsEnemy()
        {
            // Mirror of SetLayerAsAlly: maps the ally body and attacker layers to their enemy
            // counterparts.
            if (softBody.gameObject.layer == CommonStaticFields.allyBodyLayer)
            {
                softBody.gameObject.layer = CommonStaticFields.enemyBodyLayer;
            }
            else if (softBody.gameObject.layer == CommonStaticFields.allyAttackerLayer)
            {
                softBody.gameObject.layer = CommonStaticFields.enemyAttackerLayer;
            }
        }
    }
}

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
            ColliderDictionary.AddAffectReceiver(softBody, character.StatComponent);
        }

        public virtual void OnCharacterSpawned()
        {
            SetCharacterBodyLayer(character.IsAlly);
            EnableSoftBody(true);
        }

        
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
            if (softBody.gameObject.layer == 10)
            {
                softBody.gameObject.layer = 8;
            }
            else if (softBody.gameObject.layer == 11)
            {
                softBody.gameObject.layer = 9;
            }
        }

        private void SetLayerAsEnemy()
        {
            if (softBody.gameObject.layer == 8)
            {
                softBody.gameObject.layer = 10;
            }
            else if (softBody.gameObject.layer == 9)
            {
                softBody.gameObject.layer = 11;
            }
        }
    }
}

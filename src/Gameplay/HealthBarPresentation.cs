using Gameplay.Combat;
using UnityEngine;

namespace Gameplay
{
    // World-space bar above a character: the fill's x scale shows the health rate.
    public class HealthBarPresentation : MonoBehaviour
    {
        [SerializeField] private Transform fill;
        private Transform target;
        private float height;

        private void LateUpdate()
        {
            if (target == null) return;
            transform.position = target.position + Vector3.up * height;
        }

        public void PresentHealthBar(float rate)
        {
            if (fill == null) return;
            Vector3 scale = fill.localScale;
            fill.localScale = new Vector3(Mathf.Clamp01(rate), scale.y, scale.z);
        }

        public void HideHealthBar()
        {
            target = null;
            gameObject.SetActive(false);
        }

        public void SetTargetToFollow(Transform target, float height, bool isHero = false)
        {
            this.target = target;
            this.height = height;
            PresentHealthBar(1);
            LateUpdate();
            gameObject.SetActive(true);
        }

        public void SetTarget(ICharacter character, float offsetY)
        {
            SetTargetToFollow(character.Transform, offsetY);
            var stats = character.StatComponent;
            stats.OnHealthChanged += PresentHealthBar;
            stats.OnCharacterDead += HideHealthBar;
        }
    }
}

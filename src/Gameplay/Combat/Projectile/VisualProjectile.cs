/*
 * Projectile body visual, shown and hidden by activating or deactivating its GameObject. IsEnable
 * uses activeInHierarchy, so an inactive parent also reads as disabled.
 */
using UnityEngine;

namespace Gameplay.Combat.Projectile
{
    public class VisualProjectile : MonoBehaviour
    {
        public virtual void Init()
        {
            
        }
        
        public virtual bool IsEnable()
        {
            return gameObject.activeInHierarchy;
        }

        public virtual void Enable(bool isEnable)
        {
            gameObject.SetActive(isEnable);
        }
    }
}

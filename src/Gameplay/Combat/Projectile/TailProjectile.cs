/*
 * Base trail effect with an empty Init hook. IsEnable reports activeInHierarchy, which is false
 * whenever a parent object is inactive.
 */
using UnityEngine;

namespace Gameplay.Combat.Projectile
{
    public class TailProjectile : MonoBehaviour
    {
        [SerializeField] protected float delayDeactiveOnDisable = 1f;

        public virtual void Init()
        {
            
        }

        public virtual void Enable(bool isEnable)
        {
            gameObject.SetActive(isEnable);
        }

        public virtual bool IsEnable()
        {
            return gameObject.activeInHierarchy;
        }
    }
}

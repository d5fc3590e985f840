/*
 * Base explosion effect whose Init and Enable hooks do nothing, leaving the behavior to
 * subclasses.
 */
using UnityEngine;

namespace Gameplay.Combat.Projectile
{
    public class ExplosionProjectile : MonoBehaviour
    {
        public virtual void Init()
        {
            
        }

        public virtual void Enable(bool isEnable, Vector3 position)
        {
            
        }
    }
}

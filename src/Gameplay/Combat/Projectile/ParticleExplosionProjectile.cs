/*
 * Explosion effect that moves to the given position, activates itself and plays a particle burst,
 * and can switch itself off after a set time.
 */
using UnityEngine;

namespace Gameplay.Combat.Projectile
{
    public class ParticleExplosionProjectile : ExplosionProjectile
    {
        [SerializeField] private ParticleSystem fxExplosion;
        /// <summary>
        /// Zero or a negative value means Enable never schedules DisableObject, so the object stays
        /// active after the burst.
        /// </summary>
        [SerializeField] private float timeLife = -1f;

        public override void Enable(bool isEnable, Vector3 position)
        {
            // Without a particle system nothing happens: the object is neither moved nor
            // activated.
            if(fxExplosion == null) return;
            
            transform.position = position;
            gameObject.SetActive(true);
            fxExplosion.Play();

            if(timeLife > 0)
                Invoke(nameof(DisableObject), timeLife);
        }

        private void DisableObject()
        {
            gameObject.SetActive(false);
        }
    }
}

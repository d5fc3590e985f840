/*
 * Trail effect driven by a particle system: Enable(true) plays the trail particles and
 * Enable(false) stops them.
 */
using UnityEngine;

namespace Gameplay.Combat.Projectile
{
    public class ParticleTailProjectile : TailProjectile
    {
        [SerializeField] private ParticleSystem fxTailParticle;

        public override void Enable(bool isEnable)
        {
            if (isEnable)
                fxTailParticle.Play();
            else
                fxTailParticle.Stop();
        }
    }
}

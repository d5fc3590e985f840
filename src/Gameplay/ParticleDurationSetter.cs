using UnityEngine;

namespace Gameplay
{
    // Sets the duration and start lifetime of the particle systems under it and plays them together.
    public class ParticleDurationSetter : MonoBehaviour
    {
        [SerializeField] private ParticleSystem[] particles = new ParticleSystem[0];

        public Vector3 position
        {
            get => transform.position;
            set => transform.position = value;
        }

        public void SetDuration(float duration)
        {
            foreach (var particle in particles)
            {
                var main = particle.main;
                main.duration = duration;
            }
        }

        public void SetStartTimeLife(float lifeTime)
        {
            foreach (var particle in particles)
            {
                var main = particle.main;
                main.startLifetime = lifeTime;
            }
        }

        public void Play()
        {
            foreach (var particle in particles) particle.Play();
        }
    }
}

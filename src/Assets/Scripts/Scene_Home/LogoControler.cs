/*
 * Plays a particle effect when the logo starts, and on request replays it after re-activating the
 * particle's object.
 */
using UnityEngine;

namespace Assets.Scripts.Scene_Home
{
    public class LogoControler: MonoBehaviour
    {
        [SerializeField] private ParticleSystem particle;
        private void Start()
        {
            particle.Play();
        }
        
        public void PlayEffect()
        {
            particle.gameObject.SetActive(true);
            particle.Play();
        }
    }
}

/*
 * One heart in the cloud's pool. Init hides it. AppearAtPos shows it at a position with the
 * looping fly animation. DoLightning plays the particles, the attack animation and a sound.
 * StopLightning returns it to flying and disables the object half a second later.
 */
using UnityEngine;

namespace Gameplay.Valentine
{
    public class LightningHeart : MonoBehaviour
    {
        [SerializeField]
        private SpineEffectAnimationEventTrigger spineHeart;
        [SerializeField]
        private ParticleSystem fxLightning;
        [SerializeField]
        private AudioSource audioLightning;
        private string flyClip = "Fly";
        private string atkClip = "Atk";
        private string disableGameObject = "DisableGameObject";

        public void Init()
        {
            spineHeart.Init(false);
            gameObject.SetActive(false);
        }
        public void AppearAtPos(Vector3 position)
        {
            transform.position = position;
            gameObject.SetActive(true);
            spineHeart.SetAnimation(true, flyClip, true);
        }
        public void DoLightning()
        {
            fxLightning.Play();
            spineHeart.SetAnimation(true, atkClip, true);
            SoundManager.PlaySound(audioLightning);
        }
        public void StopLightning()
        {
            fxLightning.Stop();
            spineHeart.SetAnimation(true, flyClip, true);
            // Invoke looks the method up by name, so this string must match DisableGameObject
            // exactly.
            Invoke(disableGameObject, 0.5f);
        }
        void DisableGameObject()
        {
            gameObject.SetActive(false);
        }
    }
}

/*
 * Extends the creep normal attack with a ground-hit effect and random hit sounds. Start
 * initializes the effect after the base setup. Each activation of the first affecter plays a hit
 * sound, and the ground effect plays at hitPosition only when atkNumber is 1.
 */
using Spine;
using UnityEngine;
using Event = Spine.Event;

namespace Gameplay
{
    public class GolemNormalAttack : CreepNormalAttack
    {
        [SerializeField] private SpineEffectAnimationEventTrigger fxHitGround;
        [SerializeField] private Transform hitPosition;
        [SerializeField] private AudioSource[] audio_Hit;

        protected override void Start()
        {
            base.Start();
            fxHitGround.Init();
        }

        public override void ActivateTheFirstAffecter()
        {
            base.ActivateTheFirstAffecter();
            if(atkNumber == 1)
            {
                fxHitGround.position = hitPosition.position;
                fxHitGround.SetAnimation(true, "animation");
            }
            PlayAudioHit();
        }

        private void PlayAudioHit()
        {
            // Integer Random.Range excludes its upper bound, so any clip index from 0 to length
            // minus 1 can be picked.
            SoundManager.PlaySound(audio_Hit[Random.Range(0, audio_Hit.Length)]);
        }
    }
}

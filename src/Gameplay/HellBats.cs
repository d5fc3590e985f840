/*
 * Launches a detached horizontal bat mover on activation. When the hit phase ends, the gathered
 * damage becomes life steal and OnDPDamageOnOpponentEvent is dispatched, which drives DPPassive's
 * buff. The mover stays outside the hero's hierarchy until death.
 */
using DG.Tweening;
namespace Gameplay {
    using UnityEngine;
    using Common.Utilities;
    using GameConfigs;
    using GameEvent;

    public class HellBats : HeroSkillDamage{

        [SerializeField] private HorizontalMoveVelocity hellBats;
        [SerializeField] private float timeLife;
        [SerializeField] private float speed;
        [SerializeField]
        private float offsetX = 4f;
        
        protected override void Start()
        {
            base.Start();
            hellBats.SetParent(null);
        }

        public override void ActivateTheFirstAffecter()
        {
            // Starts offsetX units from the hero, on the side opposite controller.Direction,
            // passing the hero's localScale.x, the speed and timeLife seconds.
            hellBats.SetMoveFromPosition(trans.position + Vector3.right * offsetX * (-controller.Direction), trans.localScale.x, speed, timeLife);
            PlayMainSfxSound();
        }

        public override void OnFinishCausingDamage()
        {
            // The event fires only when damage was dealt, so a miss gives no buff.
            if(totalCausedDamage > 0){
                statManager.StealLifeOnCausedDamage(totalCausedDamage);
                totalCausedDamage = 0f;
                EventDispatcherPortal.Dispatch(new OnDPDamageOnOpponentEvent());
            }
            DeactivateTheFirstAffecter();
        }

        protected override void HandleOnCharacterDie()
        {
            base.HandleOnCharacterDie();
            hellBats.SetParent(this.transform);
        }
    }
}

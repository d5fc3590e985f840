/*
 * Idle state for turrets. It keeps HeroIdleState's construction but overrides the per-frame
 * update, game start, enemy and ally change, and gameplay event callbacks with empty bodies. None
 * of these call base, so the base versions never run.
 */
namespace Gameplay
{
    using UnityEngine;

    public class TurretIdleState : HeroIdleState
    {
        public TurretIdleState(HeroComponents components) : base(components)
        {
        }

        public override void Update()
        {
        }
        protected override void OnGameStarted()
        {
        }

        public override void OnEnemyChanged()
        {
        }

        public override void OnAllyChanged()
        {
        }

        public override void GameplayEventCallback(EGameplayEvents receivedEvent)
        {
        }
    }
}

/*
 * Hero controller for the world boss. It builds the standard hero states. After any skill, it
 * idles with a looping Idle animation and calls OnAllyChangeCallback after a random 1 to 3
 * seconds.
 */
using UnityEngine;

namespace Gameplay
{
    public class WorldBossController : HeroController
    {
        public override void InitStates()
        {
            idleState = new HeroIdleState(heroComponents);
            moveState = new HeroMoveState(heroComponents);
            accostState = new HeroAccostState(heroComponents);
            castingState = new HeroCastingState(heroComponents);
            stunState = new HeroStunState(heroComponents);
            dieState = new HeroDieState();
            backwardState = new HeroBackwardState(heroComponents, accostState);
            victoryState = new HeroVictoryState();

            ToIdleState(0.5f);
        }

        public override void OnDoneCastSomeSkill(int keepAttackChance)
        {
            ToIdleState(0.5f);
            SetAnimation("Idle", AnimationType.None, true);
            // Invoke finds the method by name, so this string must match the method.
            Invoke("OnAllyChangeCallback", UnityEngine.Random.Range(1f, 3f));
        }
    }
}

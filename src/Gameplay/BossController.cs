/*
 * Boss controller that, unless the boss is dead, idles for a random 0.2 to 0.8 seconds after each
 * skill cast, ignoring the keep-attack chance, and can skip the death fade.
 */
using UnityEngine;

namespace Gameplay
{
    public class BossController : HeroController
    {
        [SerializeField]
        private bool isFadeOnDie = true;

        public override void OnDoneCastSomeSkill(int keepAttackChance)
        {
            if (currentState == dieState)
                return;

            float delayTime = Random.Range(0.2f, 0.8f);
            backwardState.IdleAfterCastSomeSkill(delayTime);
        }
        protected override void DoFadeOnDead()
        {
            if (isFadeOnDie == false)
            {
                return;
            }
            base.DoFadeOnDead();
        }
    }
}

/*
 * Daily boss components whose health bar request does nothing.
 */
using UnityEngine;

namespace Gameplay
{
    public class DailyBossComponent : HeroComponents
    {
        public override void GetHealthBar(bool isAlly) { }
    }
}

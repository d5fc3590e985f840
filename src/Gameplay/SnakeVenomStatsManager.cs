/*
 * A creep stat manager whose MoveSpeedRate always returns 1, whatever the stats are.
 */
using CreepSystem.Models;
using UnityEngine;

namespace Gameplay
{
    public class SnakeVenomStatsManager : CreepStatsManager
    {
        public override float MoveSpeedRate
        {
            get
            {
                return 1;
            }
        }
    }
}

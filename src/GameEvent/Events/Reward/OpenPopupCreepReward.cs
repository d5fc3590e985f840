using CreepSystem.Models;
using GameEvent.Contracts;

namespace GameEvent.Events.Reward
{
    public class OpenPopupCreepReward : IGameEvent
    {
        public CreepId CreepRewardId;

        public OpenPopupCreepReward(CreepId creepRewardId)
        {
            CreepRewardId = creepRewardId;
        }
    }
}

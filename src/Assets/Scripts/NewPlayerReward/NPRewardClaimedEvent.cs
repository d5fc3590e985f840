/*
 * Empty message sent after a new-player reward is claimed; the reward panel refreshes on it.
 */
namespace Assets.Scripts.NewPlayerReward
{
    public class NPRewardClaimedEvent
    {
    }
}

/*
 * Reward items implement one parameterless claim handler, OnClaimReward.
 */
namespace Assets.Scripts.NewPlayerReward
{
    public interface IRewardItem
    {
        void OnClaimReward();
    }
}

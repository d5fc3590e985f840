/*
 * Labels the client operations on the user profile and on world boss ranks and rewards.
 */
namespace Services
{
    public enum ClientRequest
    {
        LoadUserProfile,
        UpdateUserName,
        UpdateUserAvatar,
        LoadTopWorldBossRank,
        UpdateWorldBossFightStatus,
        UserWorldBossRankInfoLoaded,
        LoadUserWorldBossReward,
        RequestClaimWorldBossReward

    }
}

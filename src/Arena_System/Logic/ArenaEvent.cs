/*
 * Names arena signals such as loading, reward, rank and history panels; None is zero, the default
 * for an unset value.
 */
namespace Arena_System.Logic
{
    public enum ArenaEvent
    {
        None,
        RewardPanelClosed,
        ShowLoading,
        HideLoading,
        PopupShowTierClosed,
        ShowPopupHistory,
        ShowRewardPanel,
        ShowRankPanel,
        PlayerSeasonInfoLoaded,
        ShowRewardShowCase,
        ChangeGoldRefindOpponent,
        ShowOfflineHistory
    }
}

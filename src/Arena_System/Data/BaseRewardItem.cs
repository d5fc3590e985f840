/*
 * Serializable IRewardItem whose claim handler does nothing when called.
 */
using Assets.Scripts.NewPlayerReward;

namespace Arena_System.Data
{
	[System.Serializable]
	public class BaseRewardItem : IRewardItem
	{
		public void OnClaimReward()
		{
		}
	}
}

/*
 * Serializable pair of a reward item ID and its amount.
 */
using System;

[Serializable]
public struct DailyRewardStruct
{
    public int rewardItemID;

    public int rewardValue;
}

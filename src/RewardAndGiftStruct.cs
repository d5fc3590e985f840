/*
 * Serializable reward entry holding an ID, value and Vector2 count range.
 */
using UnityEngine;

[System.Serializable]
public struct RewardAndGiftStruct
{
    public int rewardID;

    public int rewardValue;

    public Vector2 countRange;
}

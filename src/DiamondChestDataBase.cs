/*
 * Asset holding the diamond item ID and a diamond amount range for each day.
 */
using UnityEngine;

[CreateAssetMenu]
public class DiamondChestDatabase : ScriptableObject
{
    [SerializeField]
    private int rewardID = 196;
    public int RewardID => rewardID;

    [SerializeField]
    private Vector2[] dailyDiamondData = new Vector2[5];

    public int GetDiamondOnDay(int day)
    {
        var vector2 = dailyDiamondData[day];
        // x is the minimum and y the maximum, and day indexes the array directly; the float roll
        // goes up to y + 1 and is then truncated, so y gets a full-width share like every other
        // amount.
        return (int) Random.Range(vector2.x, vector2.y + 1);
    }
}

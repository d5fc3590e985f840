/*
 * Asset listing one DailyRewardStruct per day, looked up by zero-based day index.
 */
using UnityEngine;

[CreateAssetMenu]
public class DailyRewardDatabase : ScriptableObject
{
    [SerializeField]
    private DailyRewardStruct[] database;

    public DailyRewardStruct[] Database => database;
    
    public DailyRewardStruct GetDailyReward(int day)
    {
        // A day outside the array logs an error and falls back to the first entry.
        try
        {
            return Database[day];
        }
        catch
        {
            Debug.LogError("Wrong Index!!!");
            return Database[0];
        }
    }
}

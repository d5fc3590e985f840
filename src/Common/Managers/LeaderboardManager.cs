using UnityEngine;

// A manager held by GameSingleton.
public class LeaderboardManager : MonoBehaviour
{
}

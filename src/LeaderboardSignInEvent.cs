/*
 * Game event carrying whether a leaderboard sign-in succeeded; the constructor fixes Success and
 * it stays read-only afterwards.
 */
using Firebase.Database;
using GameEvent;
using GameEvent.Contracts;
using GameEvent.Events;
using UnityEngine;
using Firebase;
using UnityEngine.UI;
using UniRx;
using UnityEngine.SocialPlatforms;

public class LeaderboardSignInEvent : IGameEvent
{
	public LeaderboardSignInEvent (bool success)
	{
		Success = success;
	}

	public bool Success { get; private set; }
}

using Firebase.Database;
using GameEvent;
using GameEvent.Contracts;
using GameEvent.Events;
using InGameLog;
using UnityEngine;
using TMPro;
using Firebase;
using Com.Js.LeaderBoard;
using UnityEngine.UI;
using Com.Js.LeaderBoard.Ui;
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

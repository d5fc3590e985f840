/*
 * Shared constants and small helpers for the game. The constants cover scene names, physics layer
 * numbers, animation and event names, database paths and keys, and tier ids. Four private static
 * dictionaries memoise conversions so repeated calls return the same string, enum value or
 * WaitForSeconds instance instead of building a new one; each grows by one entry per distinct key
 * and nothing here clears it. The remaining static methods are independent: random rolls, time
 * conversions, a hit-flash tween on Spine skeletons, a reachability check that can raise a toast
 * event, and text formatting of tier ids.
 */
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using DG.Tweening;
using Firebase.Auth;
using GameEvent;
using GameEvent.Events.Popup;
using Newtonsoft.Json;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;
using Spine;
using System;
using Debug = UnityEngine.Debug;
using Popup;

/// <summary>
/// for static data
/// </summary>
public class CommonStaticFields : MonoBehaviour
{
	#region ConfigData

	public const string storeUrl = "https://play.google.com/store/apps/details?id=com.Pelvetro.GodofEra";
	#endregion
	#region Scenes

	public const string HOME_SCENE = "Home";
	public const string MAINMENU_SCENE = "Main Menu";
	public const string GAMEPLAY_SCENE = "Gameplay";
	public const string GAMEPLAY_DAILYBOSS_SCENE = "Gameplay DailyBoss";
	public const string GAMEPLAY_WORLDBOSS_SCENE = "Gameplay WorldBoss";
	public const string GAMEPLAY_BACKGROUND_FOLDER = "Background/";

	#endregion

	#region layer

	public const int allyBodyLayer = 8;
	public const int allyAttackerLayer = 9;
	public const int enemyBodyLayer = 10;
	public const int enemyAttackerLayer = 11;
	public const int worldAttackerLayer = 15;

	#endregion

	#region Animations

	/// <summary>
	/// Caches for the lookup methods below, keyed by the raw input; they are shared by every caller
	/// for the life of the process.
	/// </summary>
	private static Dictionary<int, string> numberToString = new Dictionary<int, string>();

	/// <summary>
	/// Keyed by exact float value, so 0.5f and a computed 0.49999997f get separate WaitForSeconds
	/// entries.
	/// </summary>
	private static Dictionary<float, WaitForSeconds> dictWaitForSeconds = new Dictionary<float, WaitForSeconds>();
	private static Dictionary<int, Gameplay.MoveInputState> dictInputID = new Dictionary<int, Gameplay.MoveInputState>();
	private static Dictionary<Gameplay.SkillNumber, int> dictSkillIndex = new Dictionary<Gameplay.SkillNumber, int>();
	private static Dictionary<Gameplay.SkillNumber, string> dictAnimSkill = new Dictionary<Gameplay.SkillNumber, string>();

	/// <summary>
	/// Animator parameter hashes are computed once when the class is first used and can be passed
	/// to Animator methods in place of the string names.
	/// </summary>
	public static int toggleOnClip = Animator.StringToHash("ToggleOn");
	public static int toggleOffClip = Animator.StringToHash("ToggleOff");

	public const string defaultClip = "animation";

	public const string idle = "Idle";

	public const string move = "Move";

	public const string die = "Die";

	/// <summary>
	/// Upper-case aliases of idle, move and die, so both spellings resolve to the same clip names.
	/// </summary>
	public const string ANIMATION_IDLE = idle;
	public const string ANIMATION_MOVE = move;
	public const string ANIMATION_DIE = die;
	public const string ANIMATION_BORN = "Born";

	public const string stun = "Stun";

	public const string victory = "Victory";

	public const string atk1 = "Atk1";

	public const string atk2 = "Atk2";

	public const string passive = "Passive";

	public const string atkSpeedMultiplier = "AtkSpeedMultiplier";

	public const string moveSpeedMultiplier = "MoveSpeedMultiplier";

	public const string defaultLayer = "Default";
	public const string uiLayer = "UI";
	public const string gameplayLayer = "Gameplay";
	public const string frontGameplayLayer = "Front Gameplay";
	public const string backgroundLayer = "Background";
	public const string coverBackgroundLayer = "Cover Background";
	public const string missText = "Miss";
	public const string win = "win";
	public const string lose = "lose";
	public const int winCode = 1;
	public const int loseCode = 0;
	public const string firstLogin = "First Login";


	public const string ANIMATION_EVENT_1 = "1";
	public const string ANIMATION_EVENT_2 = "2";
	public const string ANIMATION_EVENT_3 = "3";
	public const string ANIMATION_EVENT_4 = "4";
	public const string ANIMATION_EVENT_5 = "5";
	public const string ANIMATION_EVENT_6 = "6";

	/// <summary>
	/// Tier ids accepted by GetTierName; the spelling of chanllenger must match the incoming id
	/// exactly for that case to match.
	/// </summary>
	public const string bronze = "bronze";
	public const string silver = "silver";
	public const string gold = "gold";
	public const string platinum = "platinum";
	public const string diamond = "diamond";
	public const string chanllenger = "chanllenger";
	#endregion

	#region const string

	public const string pvp = "pvp";
	public const string historys = "historys";
	public const string point = "point";
	public const string medal = "medal";
	public const string code = "code";
	public const string desc = "desc";
	public const string update = "update";
	public const string status = "status";
	public const string users = "users";
	public const string data = "data";
	public const string table = "table";
	public const string season = "season";
	public const string fightRemain = "fightRemain";
	public const string season_id = "season_id";
	public const string seasonResult = "seasonResult";
	public const string rewards = "rewards";
	public const string failed = "failed";
	public const string finished = "finished";
	public const string matches = "matches";
	public const string team = "team";
	public const string buff = "buff";
	public const string id = "id";
	public const string level = "level";
	public const string items = "items";
	public const string skillLevel = "skillLevel";
	public const string star = "star";
	public const string score = "score";
	public const string rank = "rank";
	public const string time = "time";
	public const string name = "name";
	public const string playerName = "playerName";
	public const string avatarId = "avatarId";
	public const string bestWin = "bestWin";
	public const string countWin = "countWin";
	public const string bossFight = "bossFight";
	public const string bossRewards = "bossRewards";
	public const string tier = "tier";
	public const string timeOfDay = "timeOfDay";
	public const string profile = "profile";

	#endregion

	#region database reference
	/// <summary>
	/// Database paths; leaderboardReference ends in a slash so a child key can be appended
	/// directly.
	/// </summary>
	public const string versionReference = "/version/android";
	public const string leaderboardReference = "leaderboards/boss/";

	public const int worldRankSize = 10;
	public const int pvpBoardsSize = 30;

	public const string guest = "Guest";
	public const string anonymous = "Anonymous";

	public const string isBanned = "isBanned";

	public const string isAuthenticatedWithGoogle = "isAuthenticatedWithGoogle";
	#endregion

	#region const json

	public const string jsonMainQuestData = "jsonMainQuestData";
	public const string jsonRewardData = "jsonRewardData";

	public const string jsonTutorialData = "jsonTutorialData";
	public const string jsonGameSettingData = "jsonGameSettingData";

	public const string jsonBossData = "jsonBossData";
	public const string jsonCreepData = "jsonCreepData";

	public const string jsonInventoryData = "jsonInventoryData";

	public const string jsonHeroData = "jsonHeroData";

	public const string jsonMapData = "jsonMapData";

	public const string jsonPlayerResourceData = "jsonPlayerResourceData";
	#endregion

	#region tower

	public const string towerData = "towerData";

	#endregion
	#region IAP

	public const string iapEvent = "iapEvent";
	public const string collectItemEvent = "collectItemEvent";

	#endregion

	#region healthText
	/// <summary>
	/// Category codes for floating health numbers, numbered 0 to 4.
	/// </summary>
	public const int missHealthText = 0;
	public const int normalHealthText = 1;
	public const int critHealthText = 2;
	public const int trueHealthText = 3;
	public const int healingText = 4;
	#endregion

	#region interfaceFunction

	public const string enableObject = "EnableObject";
	public const string disableObject = "DisableObject";

	#endregion

	/// <summary>
	/// Casts the enum to its underlying int and memoises it; for example, a member declared with
	/// value 2 returns 2.
	/// </summary>
	public static int GetSkillId(Gameplay.SkillNumber skill)
	{
		if (!dictSkillIndex.ContainsKey(skill))
		{
			dictSkillIndex.Add(skill, (int)skill);
		}

		return dictSkillIndex[skill];
	}

	/// <summary>
	/// Returns the enum member's name as a string and caches it, so the name can double as an
	/// animation name without a new string on every call.
	/// </summary>
	public static string GetSkillAnim(Gameplay.SkillNumber skill)
	{
		if (!dictAnimSkill.ContainsKey(skill))
		{
			dictAnimSkill.Add(skill, skill.ToString());
		}

		return dictAnimSkill[skill];
	}

	/// <summary>
	/// Caches the decimal text of each int seen, so 7 always returns the same "7" instance;
	/// negative numbers keep their minus sign.
	/// </summary>
	public static string NumberToString(int number)
	{
		if (!numberToString.ContainsKey(number))
		{
			numberToString.Add(number, number.ToString());
		}

		return numberToString[number];
	}

	/// <summary>
	/// Hands out one shared WaitForSeconds per duration, so coroutines yielding the same delay
	/// reuse a single object rather than allocating a new one each time.
	/// </summary>
	public static WaitForSeconds WaitForSeconds(float seconds)
	{
		if (!dictWaitForSeconds.ContainsKey(seconds))
		{
			dictWaitForSeconds.Add(seconds, new WaitForSeconds(seconds));
		}

		return dictWaitForSeconds[seconds];
	}

	/// <summary>
	/// Casts any int to MoveInputState without checking that it names a defined member; undefined
	/// numbers come back as unnamed enum values.
	/// </summary>
	public static Gameplay.MoveInputState GetMoveInputState(int inputID)
	{
		if (!dictInputID.ContainsKey(inputID))
		{
			dictInputID.Add(inputID, (Gameplay.MoveInputState)inputID);
		}

		return dictInputID[inputID];
	}

	/// <summary>
	/// Treats input as a percentage on a 1 to 100 scale: the roll is uniform on [1, 100], so input
	/// 30 succeeds with probability 29/99, about 29.3%. Input of 100 or more always succeeds, and
	/// input below 1 never does.
	/// </summary>
	public static bool IsGetRandomResult(float input)
	{
		var random = Random.Range(1f, 100f);
		return random <= input;
	}

	/// <summary>
	/// Treats input as a 0 to 1 probability; 0.25 succeeds about a quarter of the time, and 1 or
	/// more always succeeds.
	/// </summary>
	public static bool IsGetRandom01Result(float input)
	{
		var random = Random.Range(0f, 1f);
		return random <= input;
	}

	/// <summary>
	/// Returns a value spread evenly around zero; absRange 2 gives a number in [-2, 2].
	/// </summary>
	public static float GetRandomInRange(float absRange)
	{
		return Random.Range(-absRange, absRange);
	}

	/// <summary>
	/// Uses the standard TimeSpan text, so 3725 gives "01:02:05", and a day or more adds a day
	/// prefix, as in 90000 giving "1.01:00:00".
	/// </summary>
	public static string ConvertIntToDT(int sec)
	{
		return TimeSpan.FromSeconds(sec).ToString();
	}

	/// <summary>
	/// Flashes the skeleton red. The first tween drives green and blue from 255 to 0 over 0.1 s,
	/// and the second, delayed 0.1 s, drives them back to 255. Red and alpha stay at 255, so the
	/// whole flash lasts 0.2 s and ends on full white tint.
	/// </summary>
	public static void ChangeColor(SkeletonAnimator animatorSpine)
	{
		DOTween.To(() => 255f, x => animatorSpine.skeleton.SetColor(new Color32(255, (byte)x, (byte)x, 255)), 0, 0.1f);
		DOTween.To(() => 0f, x => animatorSpine.skeleton.SetColor(new Color32(255, (byte)x, (byte)x, 255)), 255f, 0.1f)
			.SetDelay(0.1f);
	}

	/// <summary>
	/// Same red flash as the SkeletonAnimator overload, for SkeletonAnimation components.
	/// </summary>
	public static void ChangeColor(SkeletonAnimation animatorSpine)
	{
		DOTween.To(() => 255f, x => animatorSpine.skeleton.SetColor(new Color32(255, (byte)x, (byte)x, 255)), 0, 0.1f);
		DOTween.To(() => 0f, x => animatorSpine.skeleton.SetColor(new Color32(255, (byte)x, (byte)x, 255)), 255f, 0.1f)
			.SetDelay(0.1f);
	}

	/// <summary>
	/// Checks only the device's reported reachability, not whether a server actually answers. When
	/// offline it returns false, and with showToast it also dispatches a toast whose text is looked
	/// up under the "InternetConnectionError" key.
	/// </summary>
	public static bool IsInternetConnectionAvailable(bool showToast = true)
	{
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			if (showToast)
				EventDispatcherPortal.Dispatch(new ShowToastEvent(GameSettingManager.GetString("InternetConnectionError")));
			return false;
		}

		return true;
	}

	/// <summary>
	/// Seconds between date and midnight 1 January 1970. The epoch is built with unspecified Kind
	/// and subtraction ignores Kind, so the result is in whatever zone date uses. The cast
	/// truncates fractions, so 00:01:30.9 on that day gives 90.
	/// </summary>
	public static long TimeStampFrom1970(DateTime date)
	{
		return (long)(date - new DateTime(1970, 1, 1)).TotalSeconds;
	}

	/// <summary>
	/// Inverse of TimeStampFrom1970; the returned DateTime has unspecified Kind, so the caller
	/// decides which zone it stands for.
	/// </summary>
	public static DateTime DateTimeFrom1970(long timeStamp)
	{
		return new DateTime(1970, 1, 1).AddSeconds(timeStamp);
	}

	public static TimeSpan TimeStampToTimeSpan(long timeStamp)
	{
		return TimeSpan.FromSeconds(timeStamp);
	}

	/// <summary>
	/// Known tier ids come back with a capital first letter, so "gold" becomes "Gold". Any other
	/// id, including null or a differently cased one such as "Gold", returns "N/A".
	/// </summary>
	public static string GetTierName(string tierId)
	{
		switch (tierId)
		{
			case bronze:
			case silver:
			case gold:
			case platinum:
			case diamond:
			case chanllenger:
				return ToUpperTheFirstLetter(tierId);
		}

		return "N/A";
	}

	/// <summary>
	/// Upper-cases only the first character and leaves the rest as is, so "gOLD" becomes "GOLD"; an
	/// empty string returns "N/A".
	/// </summary>
	public static string ToUpperTheFirstLetter(string word)
	{
		char[] letters = word.ToCharArray();
		if (letters.Length > 0)
		{
			if (char.IsLower(letters[0]))
			{
				letters[0] = char.ToUpper(letters[0]);
			}

			return new string(letters);
		}
		return "N/A";
	}

	public static void ChangeSkin(SkeletonAnimation skeletonAnimation, string skinName)
	{
		skeletonAnimation.skeleton.SetSkin(skinName);
	}
	/// <summary>
	/// Horizontal distance only: y and z are ignored, so targets at x 3 and x -2 are 5 apart
	/// whatever their heights.
	/// </summary>
	public static float DistanceTranformX(Transform target1, Transform target2)
	{
		return Mathf.Abs(target2.position.x - target1.position.x);
	}
}

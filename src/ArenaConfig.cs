/*
 * Editor-created asset holding gold amounts for wins, streak bonuses and the Refind values.
 */
using UnityEngine;

[CreateAssetMenu]
public class ArenaConfig : ScriptableObject
{
	public int GoldBonusPerStreak = 150;
	public int BaseWinGold = 1500;
	public int BaseGoldRefind = 1000;
	public int BonusGoldRefind = 500;
}

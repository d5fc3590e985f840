/*
 * Names UI buttons by implicit value, with None as zero; a member placed mid-list renumbers every
 * one after it.
 */
using UnityEngine;

public enum ButtonName
{
    None,
    Heroes,
    Army,
    Summon,
    Craft,
    Collection,
    Achievement,
    DailyQuest,
    Setting,
    Reward,
    MagicShop,
    Tutorial,
    ShopStamina,
    ShopPower,
    ShopGold,
    ShopGem,
    DailyBoss,
    WorldBoss,
    SpecialShop,
    Arena,
    ArenaFindOpponent,
    ArenaSurrender,
    ArenaRefind,
    Mall
}

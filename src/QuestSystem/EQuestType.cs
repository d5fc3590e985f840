/*
 * Lists the quest kinds that quest data can track, covering campaign, boss, currency, hero, creep
 * and shop activity.
 */
namespace QuestSystem
{
    /// <summary>
    /// Values are implicit from 0, so StarChap1 through StarChap10 run consecutively from 18 to 27;
    /// chapter n is StarChap1 plus n minus 1, so chapter 3 gives 20.
    /// </summary>
    public enum EQuestType
    {
        JoinCampain,
        WinCampain,
        LoseCampain,
        CraftItem,
        UpgradeHero,
        UpgradeCreep,
        UseExpBottle,
        UnlockHero,
        JoinDailyBossMode,
        WinDailyBossMode,
        JoinWorldBoss,
        GainGem,
        UseGem,
        GainGold,
        RechargeStamina,
        CompleteDailyQuest,
        UseSpell,
        RechargePower,
        StarChap1,
        StarChap2,
        StarChap3,
        StarChap4,
        StarChap5,
        StarChap6,
        StarChap7,
        StarChap8,
        StarChap9,
        StarChap10,
        BuyMagicShop,
        OwnCreep,
        OwnHero,
        KillCreep,
        PassLevel,
        StarCollect,
        ChestSummon
    }
}

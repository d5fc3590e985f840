/*
 * Names analytics events with implicit values in declaration order, so None is zero; inserting a
 * member mid-list renumbers every later one.
 */
using UnityEngine;

public enum AnalyticsEvent
{
    None,
    IAP,
    MapComplete,
    DailyBoss,
    WorldBoss,
    CompleteStory,
    ButtonClick,

    UnlockHero,
    EquipItem,
    Currency,
    PassStory,
    FirstLogin,

    DarkTowerComplete,
    SelectSpell,

    ArenaScreen,
    ArenaGamePlay,
    EventBoss,
    ExchangeEventReward,

    star_upgrade,
    skill_upgrade,
    level_up,
    unlock_achievement,
    begin_checkout,
    view_package,
    view_package_list,
    ViewHeroShopTab,
    PassCampaignChapter
}

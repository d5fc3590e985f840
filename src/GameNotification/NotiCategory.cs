namespace GameNotification
{
    public enum NotiCategory
    {
        DailyReward,
        DiamonChest,
        OnlineReward,
        NPReward,
        Summon,
        CreepCanLevelUp,
        Creep,
        Inventory
    }
}

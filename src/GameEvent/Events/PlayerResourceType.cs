namespace GameEvent.Events
{
    public enum PlayerResourceType
    {
        None = 0,
        Gold = 1,
        Gem = 2,
        Stamina = 3,
        Power = 4,
        Exp = 5,
        Level = 6,
        InventorySlot = 7,
        DemiStamina = 8,
        DemiPower = 9,
        CTCoin = 10,
        ArenaMedal = 11,
        FBLikePage = 12,
        FBGroupLikePage = 13,
        FBShareRewardClaim = 14,
        FBInviteRewardClaim = 15,
    }
}

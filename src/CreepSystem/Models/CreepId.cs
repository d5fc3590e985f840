namespace CreepSystem.Models
{
    // Ids below 1000 are creeps the player can own; 1000 and up are henchmen that skills summon.
    public enum CreepId
    {
        None = 0,
        Sword = 1,
        Archer = 2,
        LycanWolf = 1000,
        NPCreep = 1001,
        GolemWarlock = 1002,
        DogEnchantress = 1003,
        PigEnchantress = 1004,
        VenomSnake = 1005,
        RedKnightShield = 1006,
    }
}

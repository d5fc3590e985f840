/*
 * Holds a hero's base stat values in one struct and names hero types, from the three stat-based
 * classes to creeps and bosses.
 */
using Inventory.Models;

namespace Hero.Models
{
    public struct HeroBaseStats
    {
        /// <summary>
        /// Health is the only whole-number stat; the rest are floats, and a default struct has
        /// every field at zero.
        /// </summary>
        public int Health;
        public float Damage;
        public float MoveventSpeed;
        public float HealthRegen;
        public float Armor;
        public float DodgeRate;
        public float CoolDownReduction;
        public float EffectReduction;
        public float MagicDamage;
        public float CritRate;
        public float CritDamage;
        public float AttackSpeed;
        public float MagicResist;
    }
    
    public enum HeroType
    {
        None = 0,
        Strength = 1,
        Agility = 2,
        Intelligent = 3,
        Creep=4,
        WorldBoss=5,
        DailyBoss=6,
        ChapterBoss = 7,
    }
}

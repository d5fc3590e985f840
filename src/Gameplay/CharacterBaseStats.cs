/*
 * Serializable bundle of a character's combat numbers, edited in the inspector through the private
 * serialized fields. Only Armor does work in its setter: assigning it recomputes the cached
 * PhysicMultiplier. Being a struct, it is copied on assignment, so changes made through a copy do
 * not reach the original.
 */
using System;
using UnityEngine;
namespace Gameplay
{
    [Serializable]
    public struct CharacterBaseStats
    {
        public int Health;//stats

        public float Damage;//stats

        [SerializeField] float moveventSpeed;//stats
        public float MoveventSpeed
        {
            get
            {
                return moveventSpeed;
            }
            set
            {
                moveventSpeed = value;
            }
        }

        public float HealthRegen;//stats

        [SerializeField] float armor;//stats
        public float Armor
        {
            get
            {
                return armor;
            }
            set
            {
                armor = value;
                UpdatePhysicMultiplier();
            }
        }

        /// <summary>
        /// Has no setter; it is written only by UpdatePhysicMultiplier, so it lags behind armor
        /// values changed through the serialized field until Armor is assigned or that method is
        /// called.
        /// </summary>
        [SerializeField] float physicMultiplier;//stats
        public float PhysicMultiplier//stats
        {
            get
            {
                return physicMultiplier;
            }
        }

        [SerializeField] float magicDamage;//stats
        public float MagicDamage
        {
            get
            {
                return magicDamage;
            }
            set
            {
                magicDamage = value;
            }
        }//stats

        [SerializeField] float dodgeRate;//stats
        public float DodgeRate
        {
            get
            {
                return dodgeRate;
            }
            set
            {
                dodgeRate = value;
            }
        }

        [SerializeField] float coolDownReduction;//stats
        public float CoolDownReduction
        {
            get
            {
                return coolDownReduction;
            }
            set
            {
                coolDownReduction = value;
            }
        }

        public float EffectReduction;//stats

        //Additional Stats
        public float CritRate;//stats
        public float CritDamage;//stats

        [SerializeField] float attackSpeed;//stats
        public float AttackSpeed
        {
            get
            {
                return attackSpeed;
            }
            set
            {
                attackSpeed = value;
            }
        }//stats

        public float MagicResist;//stats
        public float LifeStealRate;//stats
        public float ReflectionRate;//stats
        public float SelfHealingEffective;//stats

        /// <summary>
        /// Diminishing-returns scale: armor 0 gives 1, 1000 gives 1 - 0.6/1.6 = 0.625, and -1000
        /// gives 1.375. Results stay between 0 and 2.
        /// </summary>
        public void UpdatePhysicMultiplier()
        {
            physicMultiplier = 1f - (0.0006f * armor) / (1 + 0.0006f * Mathf.Abs(armor));
        }

        /// <summary>
        /// Adds a multiple of the current value, so a multiplier of 1 doubles a stat: Damage 50
        /// becomes 100. Armor goes through its setter, so PhysicMultiplier is refreshed too.
        /// </summary>
        public void PowerUpCreepStatInARAM(float damageMultiplider = 1, float armorMultiplider = 1)
        {
            Damage += Damage * damageMultiplider;
            Armor += armor * armorMultiplider;
        }

    }
}

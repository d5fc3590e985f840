/*
 * Holds seven integer stats for an item and sums them: AddAttribute adds another set field by
 * field into this one, so a total builds up by calling it once per item on one shared instance.
 */
using UnityEngine;

namespace Models.Common
{
    [System.Serializable]
    public class ItemAttribute {

        public int Strength;
        public int Agility;
        public int Intelligence;
        public int Damage;
        public int Health;
        public int MoveventSpeed;
        public int AttackSpeed;

        public ItemAttribute() { }

        public ItemAttribute(int strength, int agility, int intelligence, int damage, int health, int moveventSpeed, int attackSpeed)
        {
                Strength = strength;
                Agility = agility;
                Intelligence = intelligence;
                Damage = damage;
                Health = health;
                MoveventSpeed = moveventSpeed;
                AttackSpeed = attackSpeed;
        }

        /// <summary>
        /// Damage, Health, MoveventSpeed and AttackSpeed stay 0 with this constructor.
        /// </summary>
        public ItemAttribute(int strength, int agility, int intelligence)
        {
            Strength = strength;
            Agility = agility;
            Intelligence = intelligence;
        }

        /// <summary>
        /// Changes this instance in place and leaves the argument unchanged; a null argument
        /// throws.
        /// </summary>
        public void AddAttribute(ItemAttribute theOtherAttribute)
        {
            Strength += theOtherAttribute.Strength;
            Agility += theOtherAttribute.Agility;
            Intelligence += theOtherAttribute.Intelligence;
            Damage += theOtherAttribute.Damage;
            Health += theOtherAttribute.Health;
            MoveventSpeed += theOtherAttribute.MoveventSpeed;
            AttackSpeed += theOtherAttribute.AttackSpeed;
        }

        public override string ToString()
        {
            // Lists Agility before Strength, one stat per line, e.g. "-Agility : 3" then
            // "-Strength: 5".
            return string.Format("-Agility : {0} \n-Strength: {1} \n-Intelligence: {2}\n-Damage : {3}\n-Health : {4}\n-MoveventSpeed : {5}\n-AttackSpeed : {6}", Agility, Strength, Intelligence, Damage, Health, MoveventSpeed, AttackSpeed);
        }
    }
}

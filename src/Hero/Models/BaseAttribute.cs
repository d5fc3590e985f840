/*
 * Holds three hero stats as a serializable value type that supports addition and scaling, and
 * gives a text form listing only the positive stats; AttributeFactor pairs an attribute id with a
 * factor.
 */
using System;
using System.Text;
using Hero.Data;
using UnityEngine;

namespace Hero.Models
{
    [Serializable]
    public struct BaseAttribute
    {
        public float Strength;
        public float Agility;
        public float Intelligence;

        /// <summary>
        /// Parameters come in the order agility, strength, intelligence, unlike the fields; both
        /// operators pass their arguments in that same order.
        /// </summary>
        public BaseAttribute(float agility, float strength, float intelligence)
        {
            this.Strength = strength;
            this.Agility = agility;
            this.Intelligence = intelligence;
        }

        /// <summary>
        /// Only positive stats appear. Strength gets no leading newline but the others do, so with
        /// Strength 0 and Agility 5 the text starts with a newline followed by "+ 5" and the
        /// agility word.
        /// </summary>
        public override string ToString()
        {
            StringBuilder attibuteString = new StringBuilder();
            if (Strength > 0)
            {
                attibuteString.Append("+ " + Strength + GameSettingManager.GetString("Strength Word"));
            }
            if (Agility > 0)
            {
                attibuteString.Append("\n+ " + Agility + GameSettingManager.GetString("Agility Word"));
            }
            if (Intelligence > 0)
            {
                attibuteString.Append("\n+ " + Intelligence + GameSettingManager.GetString("Intelligent Word"));
            }
            return attibuteString.ToString();
        }


        public static BaseAttribute operator +(BaseAttribute attribute1, BaseAttribute attribute2)
        {
            return new BaseAttribute(attribute1.Agility + attribute2.Agility, attribute1.Strength + attribute2.Strength,
                attribute1.Intelligence + attribute2.Intelligence);
        }

        /// <summary>
        /// Scales all three stats by one factor; BaseHero uses this for its star, level and 0.8
        /// multipliers.
        /// </summary>
        public static BaseAttribute operator *(BaseAttribute attribute, float factor)
        {
            return new BaseAttribute(attribute.Agility * factor, attribute.Strength * factor,
                attribute.Intelligence * factor);
        }

    }

    [Serializable]
    public class AttributeFactor
    {
        public AttributeId id;

        public float factor;
        public AttributeFactor() { }
    }
}

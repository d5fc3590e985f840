using System;
using System.Collections.Generic;
using System.Text;
using Gameplay;

namespace Hero.Models
{
    [Serializable]
    public class HeroAttribute
    {
        public BaseAttribute HeroBaseAttribute;
        public float Damage;
        public int Health;
        public float Armor;
        public float AttackSpeed;
        public float MoveventSpeed;
        public float CritRate;
        public float HealthRegen;
        public float MagicResist;
        public float DodgeRate;
        public float CoolDownReduction;
        public float CritDamage;
        public float MagicDamage;

        public HeroAttribute GetCopy()
        {
            return (HeroAttribute) MemberwiseClone();
        }

        // What the last CalculateAttribute added, so that calculating again replaces it.
        private HeroType _type;
        private int _addedHealth;
        private float _addedRegen, _addedArmor, _addedAttackSpeed, _addedMagicDamage, _addedDamage;

        public void CalculateAttribute()
        {
            CalculateAttribute(_type);
        }

        // Strength gives health and regen, agility armor and attack speed, intelligence magic
        // damage; the hero type's main stat also adds to damage.
        public void CalculateAttribute(HeroType type)
        {
            Add(-1);
            var a = HeroBaseAttribute;
            _type = type;
            _addedHealth = (int) (a.Strength * 20f);
            _addedRegen = a.Strength * 0.1f;
            _addedArmor = a.Agility * 0.2f;
            _addedAttackSpeed = a.Agility * 0.01f;
            _addedMagicDamage = a.Intelligence;
            switch (type)
            {
                case HeroType.Strength: _addedDamage = a.Strength; break;
                case HeroType.Agility: _addedDamage = a.Agility; break;
                case HeroType.Intelligent: _addedDamage = a.Intelligence; break;
                default: _addedDamage = (a.Strength + a.Agility + a.Intelligence) / 3f; break;
            }
            Add(1);
        }

        private void Add(int sign)
        {
            Health += sign * _addedHealth;
            HealthRegen += sign * _addedRegen;
            Armor += sign * _addedArmor;
            AttackSpeed += sign * _addedAttackSpeed;
            MagicDamage += sign * _addedMagicDamage;
            Damage += sign * _addedDamage;
        }

        public static HeroAttribute operator +(HeroAttribute x, HeroAttribute y)
        {
            var r = x.GetCopy();
            r.HeroBaseAttribute += y.HeroBaseAttribute;
            r.Damage += y.Damage;
            r.Health += y.Health;
            r.Armor += y.Armor;
            r.AttackSpeed += y.AttackSpeed;
            r.MoveventSpeed += y.MoveventSpeed;
            r.CritRate += y.CritRate;
            r.HealthRegen += y.HealthRegen;
            r.MagicResist += y.MagicResist;
            r.DodgeRate += y.DodgeRate;
            r.CoolDownReduction += y.CoolDownReduction;
            r.CritDamage += y.CritDamage;
            r.MagicDamage += y.MagicDamage;
            r._addedHealth += y._addedHealth;
            r._addedRegen += y._addedRegen;
            r._addedArmor += y._addedArmor;
            r._addedAttackSpeed += y._addedAttackSpeed;
            r._addedMagicDamage += y._addedMagicDamage;
            r._addedDamage += y._addedDamage;
            return r;
        }

        public HeroAttribute ModifiAttribute(AttributeFactor factor)
        {
            var r = GetCopy();
            var f = factor.factor;
            switch (factor.id)
            {
                case AttributeId.Damage: r.Damage *= f; break;
                case AttributeId.Health: r.Health = (int) (r.Health * f); break;
                case AttributeId.HealthRegen: r.HealthRegen *= f; break;
                case AttributeId.Armor: r.Armor *= f; break;
                case AttributeId.DodgeRate: r.DodgeRate *= f; break;
                case AttributeId.CoolDownReduction: r.CoolDownReduction *= f; break;
                case AttributeId.MoveventSpeed: r.MoveventSpeed *= f; break;
                case AttributeId.MagicDamage: r.MagicDamage *= f; break;
                case AttributeId.CritRate: r.CritRate *= f; break;
                case AttributeId.CritDamage: r.CritDamage *= f; break;
                case AttributeId.AttackSpeed: r.AttackSpeed *= f; break;
                case AttributeId.MagicResist: r.MagicResist *= f; break;
            }
            return r;
        }

        public CharacterBaseStats GetCharacterBaseStats()
        {
            var s = new CharacterBaseStats();
            s.Health = Health;
            s.Damage = Damage;
            s.MoveventSpeed = MoveventSpeed;
            s.HealthRegen = HealthRegen;
            s.Armor = Armor;
            s.MagicDamage = MagicDamage;
            s.DodgeRate = DodgeRate;
            s.CoolDownReduction = CoolDownReduction;
            s.CritRate = CritRate;
            s.CritDamage = CritDamage;
            s.AttackSpeed = AttackSpeed;
            s.MagicResist = MagicResist;
            s.SelfHealingEffective = 1f;
            return s;
        }

        public Dictionary<string, float> GetAttributeItemsDictionary()
        {
            return new Dictionary<string, float>
            {
                {GameSettingManager.GetString("PhysicalDamage Word"), Damage},
                {GameSettingManager.GetString("Health Word"), Health},
                {GameSettingManager.GetString("Armor Word"), Armor},
            };
        }

        // The main stats always; with showAll also the secondary ones, rates in percent.
        public Dictionary<string, AttributeDisplayStruct> GetAttributeDisplay(bool showAll = true)
        {
            var result = new Dictionary<string, AttributeDisplayStruct>();
            AddDisplay(result, "PhysicalDamage", Damage, "");
            AddDisplay(result, "Health", Health, "");
            AddDisplay(result, "Armor", Armor, "");
            AddDisplay(result, "MagicDamage", MagicDamage, "");
            AddDisplay(result, "MagicResist", MagicResist, "");
            AddDisplay(result, "AttackSpeed", AttackSpeed, "");
            AddDisplay(result, "MoveventSpeed", MoveventSpeed, "");
            if (showAll)
            {
                AddDisplay(result, "HealthRegen", HealthRegen, "");
                AddDisplay(result, "CritRate", CritRate, "%");
                AddDisplay(result, "CritDamage", CritDamage, "%");
                AddDisplay(result, "DodgeRate", DodgeRate, "%");
                AddDisplay(result, "CoolDownReduction", CoolDownReduction, "%");
            }
            return result;
        }

        private static void AddDisplay(Dictionary<string, AttributeDisplayStruct> d, string word, float v, string unit)
        {
            d[GameSettingManager.GetString(word + " Word")] = new AttributeDisplayStruct
                {numbericValue = v, value = v.ToString("0.##"), unit = unit};
        }

        public override string ToString()
        {
            var sb = new StringBuilder(HeroBaseAttribute.ToString());
            foreach (var pair in GetAttributeDisplay())
            {
                if (pair.Value.numbericValue != 0)
                    sb.Append("\n+ ").Append(pair.Value.value).Append(pair.Value.unit).Append(' ').Append(pair.Key);
            }
            return sb.ToString().TrimStart('\n');
        }
    }
}

/*
 * Arena stat buff kinds; an unset field defaults to None.
 */
using System;

namespace Arena_System.Data
{
    [Serializable]
    public enum BuffType
    {
        None,
        Damage,
        MagicDamage,
        HP,
        AtkSpeed,
        Armor,
        MagicResist
    }
}

/*
 * Defines the numeric identity of every collectible hero as an enum whose values are fixed
 * explicitly from 0 to 34. Because each member has a set value, the numbers stay stable when
 * members are added, moved or removed, so a stored or transmitted hero number keeps naming the
 * same hero.
 */
using System;
using Inventory.Models;
using UnityEngine;

namespace Hero.Data
{
    /// <summary>
    /// None is 0, the default of any uninitialized HeroId field or array slot, so a zero read from
    /// data means no hero rather than a real one. Casting an int to HeroId never fails: a number
    /// such as 40 becomes a value with no named member, so code that maps ids to heroes needs its
    /// own range check. A new hero should take the next unused number, 35, because reusing a number
    /// would make any stored number name a different hero.
    /// </summary>
    public enum HeroId
    {
        /// <summary>
        /// Index=0
        /// </summary>
        None = 0,

        /// <summary>
        /// Index=1
        /// </summary>
        Seven = 1,

        /// <summary>
        /// Index=2
        /// </summary>
        Drow = 2,

        /// <summary>
        /// Index=3
        /// </summary>
        Chaos = 3,

        /// <summary>
        /// Index=4
        /// </summary>
        Zeus = 4,

        /// <summary>
        /// Index=5
        /// </summary>
        Jug = 5,

        /// <summary>
        /// Index=6
        /// </summary>
        Butcher = 6,

        /// <summary>
        /// Index=7
        /// </summary>
        DragonKnight = 7,

        /// <summary>
        /// Index=8
        /// </summary>
        Gyro = 8,

        /// <summary>
        /// Index=9
        /// </summary>
        Axe = 9,

        /// <summary>
        /// Index=10
        /// </summary>
        Skeleton = 10,

        /// <summary>
        /// Index=11
        /// </summary>
        Lycan = 11,

        /// <summary>
        /// Index=12
        /// </summary>
        PhantomAssassin = 12,

        /// <summary>
        /// Index=13
        /// </summary>
        Lina = 13,

        /// <summary>
        /// Index=14
        /// </summary>
        Omni = 14,

        /// <summary>
        /// Index=15
        /// </summary>
        AntiMage = 15,

        /// <summary>
        /// Index=16
        /// </summary>
        WindRunner = 16,

        /// <summary>
        /// Index=17
        /// </summary>
        Luna = 17,

        /// <summary>
        /// Index=18
        /// </summary>
        CrystalMaiden = 18,

        /// <summary>
        /// Index=19
        /// </summary>
        Sniper = 19,

        /// <summary>
        /// Index=20
        /// </summary>
        EmberSpirit = 20,

        /// <summary>
        /// Index=21
        /// </summary>
        Santa = 21,

        /// <summary>
        /// Index=22
        /// </summary>
        Doom = 22,

        /// <summary>
        /// Index=23
        /// </summary>
        ShadowFiend = 23,

        /// <summary>
        /// Index=24
        /// </summary>
        DeathProphet = 24,

        /// <summary>
        /// Index=25
        /// </summary>
        Jarvan = 25,

        /// <summary>
        /// Index=26
        /// </summary>
        Techies = 26,

        /// <summary>
        /// Index=27
        /// </summary>
        Necro = 27,

        /// <summary>
        /// Index=28
        /// </summary>
        Vi = 28,

        /// <summary>
        /// Index=29
        /// </summary>
        Queen = 29,

        /// <summary>
        /// Index=30
        /// </summary>
        MonkeyKing = 30,

        /// <summary>
        /// Index=31
        /// </summary>
        NatureProphet = 31,

        /// <summary>
        /// Index=32
        /// </summary>
        Enigma = 32,

        /// <summary>
        /// Index=33
        /// </summary>
        Valentine = 33,

        /// <summary>
        /// Index=34
        /// </summary>
        Timbersaw = 34,
    }
}

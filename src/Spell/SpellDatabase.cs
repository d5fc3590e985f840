/*
 * Holds a ScriptableObject list of spells, each pairing a spell type and icon with the resource
 * type and amount that unlock it.
 */
using System.Collections.Generic;
using GameEvent.Events;
using Gameplay;
using UnityEngine;

namespace Spell
{
    [CreateAssetMenu(fileName = "Spell Data", menuName = "Spell/DataBase")]
    public class SpellDatabase : ScriptableObject
    {
        [SerializeField] public List<SpeelDataItem> data = new List<SpeelDataItem>();
    }

    [System.Serializable]
    public class SpeelDataItem
    {
        public SpellType type;
        public PlayerResourceType unlockType;
        public int unlockValue;
        public Sprite spellIcon;
    }
}

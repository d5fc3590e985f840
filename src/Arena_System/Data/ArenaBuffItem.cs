using System;
using Inventory.Models;

namespace Arena_System.Data
{
    [Serializable]
    public class ArenaBuffItem : BaseItem
    {
        public BuffType BuffType;
        public long BuffDuration;
        public float Value;

        public ArenaBuffItem()
        {
            Type = ItemType.ArenaBuffItem;
        }

        public override string GetDetailString()
        {
            return string.Format("+{0}% {1}", Value, GameSettingManager.GetString(BuffType + " Word"));
        }
    }
}

using System;
using UnityEngine;

namespace Arena_System.Data
{
    // One page of the arena rules; ContentText is a localisation key.
    [Serializable]
    public class ArenaRuleData
    {
        public string Title;
        public string ContentText;
        public Sprite DemoSprite;
    }
}

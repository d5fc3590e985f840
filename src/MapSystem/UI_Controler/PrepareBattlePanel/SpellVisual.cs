using System;
using UnityEngine;

namespace MapSystem.UI_Controler.PrepareBattlePanel
{
    [Serializable]
    public class SpellVisual
    {
        public Sprite icon;
        public string spellName;
        public string spellDesc;
    }
}

/*
 * Fills the inherited spell description at start. Both numbers come from one pair config: xx gets
 * its first value and yy its first duration.
 */
using GameEvent;
using Gameplay;
using Newtonsoft.Json.Linq;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

namespace MapSystem.UI_Controler.PrepareBattlePanel
{
    public class HealingSpellButton : SpellButton
    {
        [SerializeField]
        protected PairValueConfig healingData;

        // Use this for initialization
        void Start()
        {
            spellVisual.spellDesc = spellVisual.spellDesc.Replace("xx", healingData.GetIndexValueToString(0));
            // Runs on the text already edited for xx, so only yy is left to replace here.
            spellVisual.spellDesc = spellVisual.spellDesc.Replace("yy", healingData.GetIndexDurationToString(0));

        }
    }
}

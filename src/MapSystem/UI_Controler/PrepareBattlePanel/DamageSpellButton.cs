/*
 * Puts the first stun config value into the inherited spell description, replacing the xx token
 * when the button starts.
 */
using GameEvent;
using Gameplay;
using Newtonsoft.Json.Linq;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

namespace MapSystem.UI_Controler.PrepareBattlePanel
{
    public class DamageSpellButton : SpellButton
    {
        [SerializeField]
        protected SingleValueConfig stunData;

        // Use this for initialization
        void Start()
        {
            spellVisual.spellDesc = spellVisual.spellDesc.Replace("xx", stunData.GetIndexValueToString(0));
        }
    }
}

/*
 * Fills the stun value into this button's spell description at Start, replacing every "xx" in
 * spellVisual.spellDesc with the string for index 0 of stunData.
 */
using UnityEngine;
using MapSystem.UI_Controler.PrepareBattlePanel;
using MapSystem.LogicManager;
using Gameplay;

namespace MapSystem.UI_Controler.PrepareBattlePanel
{
	public class StunSpellButton : SpellButton {


        [SerializeField]
        protected SingleValueConfig stunData;

        // Use this for initialization
        void Start () {
            spellVisual.spellDesc = spellVisual.spellDesc.Replace("xx", stunData.GetIndexValueToString(0));
        }
    }

}

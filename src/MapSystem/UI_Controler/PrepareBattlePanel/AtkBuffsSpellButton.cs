/*
 * Fills in the inherited spell description once at startup. The placeholders xx, yy and zz become
 * the first values of the attack speed, physical damage and duration configs.
 */
using GameEvent;
using Gameplay;
using Newtonsoft.Json.Linq;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

namespace MapSystem.UI_Controler.PrepareBattlePanel
{
    public class AtkBuffsSpellButton : SpellButton
    {
        [SerializeField]
        protected SingleValueConfig atkSpeedBuffsData;
        [SerializeField] protected SingleValueConfig physicsDamageBuffsData;
        [SerializeField] protected SingleValueConfig durationData;



        // Use this for initialization
        void Start()
        {
            // Each Replace works on the text the previous one produced, so the three tokens are
            // filled one after another. A token that is absent from the text leaves it as it was.
            spellVisual.spellDesc = spellVisual.spellDesc.Replace("xx", atkSpeedBuffsData.GetIndexValueToString(0));
            spellVisual.spellDesc = spellVisual.spellDesc.Replace("yy", physicsDamageBuffsData.GetIndexValueToString(0));
            spellVisual.spellDesc = spellVisual.spellDesc.Replace("zz", durationData.GetIndexValueToString(0));
        }



    }
}

/*
 * Combo ids take implicit values from 0; because ComboHeroNoel sits at 7, Combo1 through Combo7
 * equal N minus 1, while Combo8 onward equal N.
 */
using UnityEngine;

namespace Scene_Main_Menu.Special_Shop.Data
{
    public enum ComboId
    {
        Combo1,
        Combo2,
        Combo3,
        Combo4,
        Combo5,
        Combo6,
        Combo7,
        ComboHeroNoel,
        Combo8,
        Combo9,
        Combo10,
        Combo11,
        Combo12,
        ComboHeroValentine
    }
}

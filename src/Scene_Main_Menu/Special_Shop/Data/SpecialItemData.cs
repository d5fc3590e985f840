/*
 * ScriptableObject asset, created from the Hero Shop menu, that holds the list of special packs;
 * the list is exposed through a read-only property.
 */
namespace Scene_Main_Menu.Special_Shop.Data
{
    using UnityEngine;
    using System.Collections.Generic;
    [CreateAssetMenu(fileName = "Special Pack", menuName = "Hero Shop/Special Pack")]
    public class SpecialItemData : ScriptableObject
    {
        [SerializeField]
        private List<SpecialItem> packList = new List<SpecialItem>();

        public List<SpecialItem> PackList
        {
            get
            {
                return packList;
            }
        }
    }
}

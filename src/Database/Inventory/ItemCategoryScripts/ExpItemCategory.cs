/*
 * ScriptableObject asset, created from the Inventory/Item Exp Category menu entry, that holds an
 * inspector-edited list of exp items.
 */
using System.Collections.Generic;
using Models.Inventory;
using UnityEngine;

namespace Database.Inventory.ItemCategoryScripts
{
    [CreateAssetMenu(fileName = "Category", menuName = "Inventory/Item Exp Category")]
    public  class ExpItemCategory : ScriptableObject
    {
        [SerializeField] public List<ExpItem> ItemList=new List<ExpItem>();

    }
}

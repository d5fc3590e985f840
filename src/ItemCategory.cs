/*
 * ScriptableObject asset, created from the Inventory menu, that holds inspector-edited lists of
 * normal items and exp items.
 */
using System.Collections.Generic;
using Models.Inventory;
using UnityEngine;

[CreateAssetMenu(fileName = "Category",menuName = "Inventory/Item Category")]
public class ItemCategory:ScriptableObject
{
    [SerializeField] public List<NormalItem> ItemList=new List<NormalItem>();
    [SerializeField] public List<ExpItem> ExpItemList=new List<ExpItem>();
}

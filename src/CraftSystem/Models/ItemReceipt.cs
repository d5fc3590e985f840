/*
 * Serializable recipe that produces one item. ItemReceipt adds the produced item id and a list of
 * material id/amount pairs to the base Receipt data, keeping them in Unity-serialized private
 * fields behind get/set properties.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CraftSystem.Models
{
    [Serializable]
    public class ItemReceipt : Receipt
    {
        [SerializeField] private int _itemId;

        [SerializeField] private List<ItemMaterial> _materialList=new List<ItemMaterial>();

        public ItemReceipt()
        {
            // The constructor creates the list again, so a new receipt always starts with an
            // empty, non-null material list.
            _materialList=new List<ItemMaterial>();
        }

        public int ItemId
        {
            get => _itemId;
            set => _itemId = value;
        }


        public List<ItemMaterial> MaterialList
        {
            get => _materialList;
            set => _materialList = value;
        }
    }

    [Serializable]
    public struct ItemMaterial
    {
        [SerializeField]public int MaterialId;
        [SerializeField]public int MaterialValue;

        public ItemMaterial(int materialId, int materialValue)
        {
            MaterialId = materialId;
            MaterialValue = materialValue;
        }
    }
}

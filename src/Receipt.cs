/*
 * Serializable base recipe data: an id, a name, a single craft cost and a list of resource costs,
 * each exposed through a plain get/set property.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class Receipt
{
    [SerializeField] private int _id;
    [SerializeField] private string _name;
    [SerializeField] private int _craftCost;
    /// <summary>
    /// This field has no initializer, so CraftCostList stays null after construction until
    /// something assigns it.
    /// </summary>
    [SerializeField] private List<PlayerResourceWithValue> craftCostList;

    public Receipt()
    {

    }

    public List<PlayerResourceWithValue> CraftCostList
    {
        get => craftCostList;
        set => craftCostList = value;
    }

    public int Id
    {
        get => _id;
        set => _id = value;
    }

    public int CraftCost
    {
        get => _craftCost;
        set => _craftCost = value;
    }

    public string Name
    {
        get => _name;
        set => _name = value;
    }
}

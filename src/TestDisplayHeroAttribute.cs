/*
 * Shows the combined attributes of a set of items as text; OnItemChange stores the new set and
 * RefreshUI recomputes the total from scratch.
 */
using System.Collections.Generic;
using Hero.Models;
using Inventory.Models;
using Models.Inventory;
using UnityEngine;
using UnityEngine.UI;

public class TestDisplayHeroAttribute : MonoBehaviour
{
    public Text TextAttribute;
    private Dictionary<int, BaseItem> _heroIteam = new Dictionary<int, BaseItem>();
    // Use this for initialization
    void Start ()
	{
	}
	
	// Update is called once per frame
	void Update () {
	}

    void OnEnable()
    {
    }

    void OnDisable()
    {
    }

    public void OnItemChange(Dictionary<int, BaseItem> newSetItem)
    {
        _heroIteam = newSetItem;
        RefreshUI();
    }

    public void RefreshUI()
    {
        // Starts from a fresh HeroAttribute each refresh, so an empty set shows its default
        // values.
        HeroAttribute attr = new HeroAttribute();
        foreach (var item in _heroIteam)
        {
            // Only NormalItem entries carry Attributes; other item types are skipped.
            NormalItem normalItem = item.Value as NormalItem;
            if (normalItem != null)
            {
                // Relies on HeroAttribute's + operator to accumulate each item's attributes.
                attr += normalItem.Attributes;
            }
        }
        TextAttribute.text = attr.ToString();
    }
}

/*
 * ScriptableObject asset, created from the Hero Shop menu, that holds an editable list of resource
 * shop entries.
 */
using UnityEngine;
using System.Collections.Generic;

[CreateAssetMenu(fileName = "Resource Data", menuName = "Hero Shop/Resource Data")]
public class ResourceShopData : ScriptableObject
{
    [SerializeField]
    private List<ResourceShopItem> data;

    public List<ResourceShopItem> Data
    {
        get
        {
            return data;
        }

        set
        {
            data = value;
        }
    }
}

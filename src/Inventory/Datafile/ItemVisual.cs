/*
 * Serializable pairing of an item id with its icon sprite, for lists edited in the inspector.
 */
using UnityEngine;

namespace Inventory.Datafile
{
    [System.Serializable]
    public class ItemVisual
    {
        [SerializeField] public int ItemId;
        [SerializeField] public Sprite Icon;
    }
}

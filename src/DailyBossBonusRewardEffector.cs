/*
 * Spawns copies of the BonusBossItem prefab and launches them from one drop point. InitPool must
 * run first, because it records the drop position and creates the chest item that DropItem
 * launches. AddItem then appends items to itemPool. DropItem sends every pooled item off with a
 * random velocity taken from rangeVx and rangeVy, and sends the chest straight up at rangeVy.y.
 */
using System.Collections.Generic;
using UnityEngine;
using Gameplay;

public class DailyBossBonusRewardEffector : MonoBehaviour
{
    public BonusBossItem bonusItem;

    public Vector3 dropPosition;

    public Vector2 rangeVx;

    public Vector2 rangeVy;

    public float aX, aY;

    public Sprite goldIcon;

    public Sprite chestIcon;

    private BonusBossItem chestItem;

    public List<BonusBossItem> itemPool;

    public int numberOfItem = 20;

    public void InitPool(Vector3 position)
    {
        dropPosition = position;

        chestItem = Instantiate(bonusItem);
        chestItem.Init(dropPosition.y, chestIcon, true);
    }

    public void AddItem(Sprite icon, int value)
    {
        // value is a count of items to create, not an amount of gold. Zero or a negative value
        // adds nothing.
        for (int i = 0; i < value; i++)
        {
            BonusBossItem item = Instantiate(bonusItem);
            // Each item gets its own ground line, up to one unit above or below the drop height,
            // so the items land at staggered depths.
            item.Init(dropPosition.y + Random.Range(-1f, 1f), icon);

            itemPool.Add(item);
        }
    }

    public void DropItem()
    {
        int length = itemPool.Count;

        for (int i = 0; i < length; i++)
        {
            itemPool[i].DropItem(dropPosition, new Vector2(Random.Range(rangeVx.x, rangeVx.y), Random.Range(rangeVy.x, rangeVy.y)), aX, aY);
        }

        // The chest has no horizontal speed and the top vertical speed, so it rises highest and
        // lands under the drop point.
        chestItem.DropItem(dropPosition, new Vector2(0, rangeVy.y), aX, aY);
    }
}

/*
 * Tower floor configuration stored as a ScriptableObject. Each FloorData holds an id, the enemy
 * heroes, reward entries with min and max amounts, and a factor. RewardItemRandomValue and
 * FloorData roll reward amounts with MaxValue inclusive. TowerDatabase returns a deep copy of its
 * floor list and can fill itself with demo floors.
 */
using System;
using System.Collections.Generic;
using MapSystem.Model;
using Scene_Main_Menu.Special_Shop.Data;
using UnityEngine;
using Random = UnityEngine.Random;

[Serializable]
public class RewardItemRandomValue
{
    [SerializeField] public int ItemId;
    [SerializeField] public int MinValue;
    [SerializeField] public int MaxValue;

    public int GetValue()
    {
        // UnityEngine's integer Random.Range excludes its max, so the +1 makes MaxValue reachable,
        // e.g. 500–999 rolls from 500 to 999.
        return Random.Range(MinValue, MaxValue + 1);
    }
}

[Serializable]
public class FloorData
{
    [SerializeField]
    private int id;
    [SerializeField]
    private List<HeroDataInMap> listHero;
    [SerializeField]
    private List<RewardItemRandomValue> listReward;
    [SerializeField]
    private float factor;

    /// <summary>
    /// Takes the first min(size, count) entries in list order, not a random subset, e.g. 7 entries
    /// with size 5 gives the first 5. Any entry that rolls 0 or less is dropped, so the result can
    /// be shorter.
    /// </summary>
    public List<ItemIdWithvalue> ListReward(int size = 5)
    {
        var result = new List<ItemIdWithvalue>();
        var itemReward = new ItemIdWithvalue();
        RewardItemRandomValue rewardRandomValue = new RewardItemRandomValue();
        int max = listReward.Count;

        for (int i = 0; i < size && i < max; i++)
        {
            rewardRandomValue = listReward[i];
            itemReward = new ItemIdWithvalue()
            {
                ItemId = rewardRandomValue.ItemId,
                ItemValue = Random.Range(rewardRandomValue.MinValue, rewardRandomValue.MaxValue + 1)
            };
            if (itemReward.ItemValue > 0)
            {
                result.Add(itemReward);
            }
        }

        return result;
    }

    public ItemIdWithvalue GetRandomReward()
    {
        // Picks one entry with equal odds; on an empty list Range(0, 0) returns 0 and the indexing
        // throws.
        RewardItemRandomValue rewardRandomValue = listReward[Random.Range(0, listReward.Count)];
        var randomReward = new ItemIdWithvalue()
        {
            ItemId = rewardRandomValue.ItemId,
            ItemValue = Random.Range(rewardRandomValue.MinValue, rewardRandomValue.MaxValue + 1)
        };

        return randomReward;
    }

    /// <summary>
    /// Exposes the raw reward list, since the name ListReward is taken by the method.
    /// </summary>
    public List<RewardItemRandomValue> ListReward1
    {
        get { return listReward; }
        set { listReward = value; }
    }

    public int Id
    {
        get { return id; }
        set { id = value; }
    }

    public List<HeroDataInMap> ListHero
    {
        get { return listHero; }
        set { listHero = value; }
    }

    /// <summary>
    /// Returns hero ids in the same order as listHero.
    /// </summary>
    public List<Hero.Data.HeroId> GetListHeroId(){
        var listHeroId = new List<Hero.Data.HeroId>();

        foreach (var hero in listHero)
        {
            listHeroId.Add(hero.Id);
        }

        return listHeroId;
    }
    public float Factor
    {
        get { return factor; }
        set { factor = value; }
    }

}

[CreateAssetMenu(fileName = "TowerDatabase", menuName = "Tower/Tower Database")]
public class TowerDatabase : ScriptableObject
{
    [SerializeField] private List<FloorData> ListFloorData;

    /// <summary>
    /// Builds floors with ids 0 to numberFloor - 1, which match the 0-based keys that
    /// TowerManager's reset fills. Every floor shares the same hero and reward list instances.
    /// </summary>
    public void InitDemoData(int numberFloor)
    {
        ListFloorData = new List<FloorData>();
        var floor = new FloorData();
        var listHero = new List<HeroDataInMap>()
        {
            new HeroDataInMap(){Id = Hero.Data.HeroId.AntiMage, HeroLevel = 30, HeroStar = 3},
            new HeroDataInMap(){Id = Hero.Data.HeroId.Axe, HeroLevel = 30, HeroStar = 3},
            new HeroDataInMap(){Id = Hero.Data.HeroId.Butcher, HeroLevel = 30, HeroStar = 3},
            new HeroDataInMap(){Id = Hero.Data.HeroId.Chaos, HeroLevel = 30, HeroStar = 3},
            new HeroDataInMap(){Id = Hero.Data.HeroId.DragonKnight, HeroLevel = 30, HeroStar = 3},
        };
        var listReward = new List<RewardItemRandomValue>()
        {
            new RewardItemRandomValue(){ItemId = 10, MinValue = 1, MaxValue = 1},
            new RewardItemRandomValue(){ItemId = 1, MinValue = 1, MaxValue = 1},
            new RewardItemRandomValue(){ItemId = 45, MinValue = 1, MaxValue = 1},
            new RewardItemRandomValue(){ItemId = 13, MinValue = 1, MaxValue = 1},
            new RewardItemRandomValue(){ItemId = 75, MinValue = 1, MaxValue = 1},
            new RewardItemRandomValue(){ItemId = 99, MinValue = 1, MaxValue = 1},
            new RewardItemRandomValue(){ItemId = 195, MinValue = 500, MaxValue = 999},
        };
        for (int i = 0; i < numberFloor; i++)
        {
            floor = new FloorData()
            {
                Id = i,
                ListHero = listHero,
                Factor = 1 + (i) / 100f,
                ListReward1 = listReward
            };
            ListFloorData.Add(floor);
        }
    }

    public List<FloorData> GetFloorsData()
    {
        if (ListFloorData != null)
        {
            // The deep clone gives each caller its own copy; the result is null when the list was
            // never set.
            return (List<FloorData>) Common.Utilities.Utilities.DeepClone(ListFloorData);
        }

        return null;
    }
}

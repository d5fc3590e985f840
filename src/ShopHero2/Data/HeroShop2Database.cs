/*
 * A ScriptableObject asset that holds hero shop packs, each with a pack id, a hero list and a buy
 * count, and that looks packs up by id.
 */
using Common.Utilities;
using Hero.Models;
using System.Collections.Generic;
using UnityEngine;

namespace ShopHero2.Data
{
    [CreateAssetMenu(fileName = "HeroShop2 Database", menuName = "HeroShop2 Database")]
    public class HeroShop2Database : ScriptableObject
    {
        [SerializeField]
        private List<HeroShop2PackData> packList;

        public List<HeroShop2PackData> PackList { get { return packList; } }

        /// <summary>
        /// Get pack data.
        /// </summary>
        /// <param name="id">The id of pack</param>
        public HeroShop2PackData GetPack(HeroShop2PackId id)
        {
            // Find takes the first pack with the id and yields null when none matches; the result
            // goes through Utilities.DeepClone and is cast back.
            return (HeroShop2PackData)Utilities.DeepClone(packList.Find(data => data.PackId == id));
        }
    }

    [System.Serializable]
    public class HeroShop2PackData
    {
        public HeroShop2PackId PackId;

        public List<MinimalHeroData> heroList;

        public int BuyCount;
    }
}

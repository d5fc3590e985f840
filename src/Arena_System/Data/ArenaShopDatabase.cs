using System.Collections.Generic;
using Inventory.Datafile;
using UnityEngine;

namespace Arena_System.Data
{
    [CreateAssetMenu(fileName = "Arena Shop Database", menuName = "Arena/Arena Shop Database")]
    public class ArenaShopDatabase : ScriptableObject
    {
        
        [SerializeField]
        List<ArenaShopItem> listItemData;  
        public List<ArenaShopItem> ListItemData
        {
            get => listItemData;
            set => listItemData = value;
        }
        
        [SerializeField]
        List<ArenaShopHeroItem> listHeroData;

        public List<ArenaShopHeroItem> ListHeroData
        {
            get => listHeroData;
            set => listHeroData = value;
        }

        
        [SerializeField]
        List<ItemVisual> buffIconVisual;

        public List<ItemVisual> BuffIconVisual
        {
            get => buffIconVisual;
            set => buffIconVisual = value;
        }
    }
}

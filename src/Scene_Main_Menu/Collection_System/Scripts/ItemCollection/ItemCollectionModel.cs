/*
 * Holds, for each item ID, the places where that item can be found, and builds that table from the
 * map reward data. ItemCollectionModel keeps one item ID with separate lists of map, scene and
 * popup shortcuts, and it merges them on request. ItemCollectionDatabase is a ScriptableObject
 * asset holding those models. Its GetData returns the first model for an ID. Its InitData rebuilds
 * the whole list from the map database and the item visual categories loaded through Resources,
 * recording only map shortcuts.
 */
using System;
using System.Collections.Generic;
using Inventory.ItemCategoryScripts;
using MapSystem.DataBase;
using UnityEngine;

namespace Scene_Main_Menu.Collection_System.Scripts.ItemCollection
{
    [Serializable]
    public class ItemCollectionModel
    {
        [SerializeField]
        private int         itemId;
        [SerializeField]
        private List<ShortcutMapData> listMapShortcut;
        [SerializeField]
        private List<ShortcutSceneData> listSceneShortcut;
        [SerializeField]
        private List<ShortcutPopupData> listPopupShortcut;

        /// <summary>
        /// The constructor starts all three lists empty, so GetListShortcut works on a fresh model
        /// without any setter being called.
        /// </summary>
        public ItemCollectionModel()
        {
            listMapShortcut = new List<ShortcutMapData>();
            listSceneShortcut = new List<ShortcutSceneData>();
            listPopupShortcut = new List<ShortcutPopupData>();
        }

        public int ItemId
        {
            get
            {
                return itemId;
            }
            set
            {
                itemId = value;
            }
        }

        /// <summary>
        /// Builds a new list on each call, with map shortcuts first, then scene, then popup. Adding
        /// to or removing from the result does not change the model's own lists.
        /// </summary>
        public List<BaseShortcutData> GetListShortcut()
        {
            List<BaseShortcutData> result = new List<BaseShortcutData>();
            listMapShortcut.ForEach(data=>result.Add(data));
            listSceneShortcut.ForEach(data=>result.Add(data));
            listPopupShortcut.ForEach(data=>result.Add(data));
            return result;
        }
        
        public List<ShortcutMapData> ListMapShortcut
        {
            get
            {
                return listMapShortcut;
            }
            set
            {
                listMapShortcut = value;
            }
        }

        public List<ShortcutSceneData> ListSceneShortcut
        {
            get
            {
                return listSceneShortcut;
            }
            set
            {
                listSceneShortcut = value;
            }
        }

        public List<ShortcutPopupData> ListPopupShortcut
        {
            get
            {
                return listPopupShortcut;
            }
            set
            {
                listPopupShortcut = value;
            }
        }
    }

    /// <summary>
    /// Asset that maps item IDs to their collection models.
    /// </summary>
    [CreateAssetMenu(fileName = "Item Collection Data", menuName = "Collection/Item Collection Data")]
    public class ItemCollectionDatabase: ScriptableObject
    {
        [SerializeField]
        public List<ItemCollectionModel> ItemData;

        /// <summary>
        /// Linear search that returns the first model whose ItemId matches, or null when none does.
        /// If an ID appears twice, the earlier entry wins.
        /// </summary>
        public ItemCollectionModel GetData(int itemid)
        {
            foreach (ItemCollectionModel model in ItemData)
            {
                if (model.ItemId == itemid)
                    return model;
            }

            return null;
        }

        /// <summary>
        /// Replaces ItemData entirely rather than merging into it. Items are processed in the order
        /// event items, hero fragments, then normal items, and each item in those lists gets
        /// exactly one model, even when it is found on no map.
        /// </summary>
        public void InitData()
        {
            MapDatabase mapDatabase = Resources.Load("MapDataBase") as MapDatabase;
            ItemVisualCategory itemVisualCategory = Resources.Load("Data/ItemData/Item Visuals") as ItemVisualCategory;
            
            ItemData = new List<ItemCollectionModel>();

            var normalListItem = itemVisualCategory.NormalItemList;
            var heroList = itemVisualCategory.HeroFragmentList;
            var eventItemList = itemVisualCategory.EventItems;
            var mapList = mapDatabase.Maps;

            for (int i = 0; i < eventItemList.Count; i++)
            {
                ItemCollectionModel collectionData = new ItemCollectionModel();
                collectionData.ItemId = eventItemList[i].ItemId;

                for (int j = 0; j < mapList.Count; j++)
                {
                    var map = mapList[j];
                    
                    // ListReward1 is deep-cloned before the other two reward lists are appended,
                    // so the AddRange calls grow a private copy and not the map's own reward list.
                    List<MapSystem.Model.RandomReward> items = (List<MapSystem.Model.RandomReward>)
                        Common.Utilities.Utilities.DeepClone(map.ListReward1.ItemList);

                    items.AddRange(map.ListReward2.ItemList);
                    items.AddRange(map.ListReward3.ItemList);


                    for (int k = 0; k < items.Count; k++)
                    {
                        if (eventItemList[i].ItemId == items[k].ItemId)
                        {
                            collectionData.ListMapShortcut.Add(new ShortcutMapData()
                            {
                                Type = ShortcutType.Map,
                                MapId = map.MapId,
                            });
                            // The break stops the search at the first matching reward, so each map
                            // is added at most once per item. Example: item 7 in ListReward1 and
                            // ListReward3 of map 2 and in ListReward2 of map 5 yields two
                            // shortcuts, MapId 2 and MapId 5.
                            break;
                        }
                    }
                }
                // A model with empty lists is still stored, so GetData finds the item and the
                // popup shows no rows.
                ItemData.Add(collectionData);
            }
            
            // Same map scan as the event-item pass. An ID present in both lists gets a second
            // model, which GetData never reaches because the earlier one matches first.
            for (int i = 0; i < heroList.Count; i++)
            {
                ItemCollectionModel collectionData = new ItemCollectionModel();
                collectionData.ItemId = heroList[i].ItemId;

                for (int j = 0; j < mapList.Count; j++)
                {
                    var map = mapList[j];
                    
                    List<MapSystem.Model.RandomReward> items = (List<MapSystem.Model.RandomReward>)
                        Common.Utilities.Utilities.DeepClone(map.ListReward1.ItemList);

                    items.AddRange(map.ListReward2.ItemList);
                    items.AddRange(map.ListReward3.ItemList);


                    for (int k = 0; k < items.Count; k++)
                    {
                        if (heroList[i].ItemId == items[k].ItemId)
                        {
                            collectionData.ListMapShortcut.Add(new ShortcutMapData()
                            {
                                Type = ShortcutType.Map,
                                MapId = map.MapId,
                            });
                            break;
                        }
                    }
                }
                ItemData.Add(collectionData);
            }
            
            // Third pass, identical scan for normal items. Scene and popup shortcut lists are
            // never filled by InitData.
            for (int i = 0; i < normalListItem.Count; i++)
            {
                ItemCollectionModel collectionData = new ItemCollectionModel();
                collectionData.ItemId = normalListItem[i].ItemId;

                for (int j = 0; j < mapList.Count; j++)
                {
                    var map = mapList[j];
                    
                    List<MapSystem.Model.RandomReward> items = (List<MapSystem.Model.RandomReward>)
                        Common.Utilities.Utilities.DeepClone(map.ListReward1.ItemList);

                    items.AddRange(map.ListReward2.ItemList);
                    items.AddRange(map.ListReward3.ItemList);


                    for (int k = 0; k < items.Count; k++)
                    {
                        if (normalListItem[i].ItemId == items[k].ItemId)
                        {
                            collectionData.ListMapShortcut.Add(new ShortcutMapData()
                            {
                                MapId = map.MapId,
                                Type = ShortcutType.Map,
                            });
                            break;
                        }
                    }
                }
                ItemData.Add(collectionData);
            }
        }
    }
}

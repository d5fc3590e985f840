/*
 * Builds one stage screen of map icons and answers navigation queries about them. Awake spawns an
 * icon at each configured position unless icons are already assigned, gives the chest widget this
 * stage's chest data and resizes the parent one frame later. Start fills each icon with its map id
 * and data, then announces the stage as loaded. The chest widget shows only while its reward is
 * unclaimed.
 */
using System;
using System.Collections.Generic;
using Common.Utilities;
using Database;
using GameEvent.Events.Map;
using MapSystem.LogicManager;
using MapSystem.Model;
using MapSystem.UI_Controler.ChestReward;
using UnityEngine;
using UniRx;
using GameEvent;
using PlayerData;

namespace MapSystem.UI_Controler
{
    public class StageUiControler : MonoBehaviour
    {
        [SerializeField]
        private GameObject mapIconPrefab;

        [SerializeField]
        private List<RectTransform> mapPosition;

        [SerializeField]
        private ChestRewardUi chestRewardUi;
        [Space(10)]
        [SerializeField]
        private int stageId;

        [SerializeField]
        private List<MapItemUI> _itemUiList = new List<MapItemUI>();

        private MapDatabaseManager _mapDatabaseManager;

        private EventDispatcher eventDispatcher;
        private int _currentMapSelected;

        private int _totalMap;
        public int CurrentMapSelected
        {
            get { return _currentMapSelected; }
            set { _currentMapSelected = value; }
        }

        public int StageId
        {
            get { return stageId; }
        }

        private void Awake()
        {
            _mapDatabaseManager = Singleton<DatabaseManager>.Instance.MapDatabaseManager;
            eventDispatcher = Singleton<EventDispatcher>.Instance;

            // Counts icons, not positions, and bounds the next/previous lookups even when the icon
            // list was prefilled.
            SetupMapItemPosition();
            _totalMap = _itemUiList.Count;

            // Set in Awake because OnEnable, which Unity runs right after Awake, reads the chest
            // id from it.
            chestRewardUi.chestData = _mapDatabaseManager.GetChestData(stageId);

			// Waiting one frame lets the layout give this transform its final size; AddTo(this)
			// ends the timer if the object is destroyed first.
			Observable.TimerFrame(1)
				.Subscribe(l => {
					UpdateParentSize();
				})
				.AddTo(this);
        }

		private void OnEnable()
		{
			bool isGet = Singleton<PlayerManager>.Instance.IsGetChestReward(chestRewardUi.chestData.ChestId);

			eventDispatcher.AddListener<ChestRewardClaimedEvent>(OnChestRewardClaimed);

			chestRewardUi.gameObject.SetActive(!isGet);
		}
		private void OnDisable()
		{
			if(eventDispatcher != null)
			{
				eventDispatcher.RemoveListener<ChestRewardClaimedEvent>(OnChestRewardClaimed);
			}
		}

		private void OnChestRewardClaimed(ChestRewardClaimedEvent @event)
		{
			chestRewardUi.OnClaimed();
		}

		private void SetupMapItemPosition()
        {
            // Spawning happens only when the serialized list holds no icons.
            if (_itemUiList == null
                || _itemUiList.Count == 0)
            {
                foreach (var position in mapPosition)
                {
                    var mapInstance = TrashMan.spawn(mapIconPrefab);
                    var rect = mapInstance.transform.rectTransform();
                    rect.SetParentAndResetTransform(position);

                    _itemUiList.Add(mapInstance.GetComponent<MapItemUI>());
                }
            }
        }

        public void UpdateParentSize()
        {
            var rect = transform.rectTransform();
            float width = rect.rect.width;
            float height = rect.rect.height;

            // The parent gets this width minus 200 and the same height; a 1400 by 600 rect makes
            // the parent 1200 by 600.
            transform.parent.rectTransform().sizeDelta = new Vector2(width - 200, height);

        }

        public int GetNextMapId(int currentMapId)
        {
            for (var i = 0; i < _itemUiList.Count; i++)
            {
                // Returns the id after the match; the last icon (index _totalMap - 1) and an
                // unknown id both give -1, as the first icon does in GetPreMapId.
                if (currentMapId == _itemUiList[i].MapId
                    && i < _totalMap - 1)
                {
                    return _itemUiList[i + 1].MapId;
                }
            }

            return -1;
        }

        public int GetPreMapId(int currentMapId)
        {
            for (var i = 0; i < _itemUiList.Count; i++)
            {
                if (currentMapId == _itemUiList[i].MapId
                    && i > 0)
                {
                    return _itemUiList[i - 1].MapId;
                }
            }
            return -1;
        }

        void Start()
        {
            // Data is filled before StageLoadedEvent goes out, so listeners can already query map
            // ids and items.
            SetData();

            eventDispatcher.Dispatch(new StageLoadedEvent(stageId));
        }

        public int GetTotalMap()
        {
            return _itemUiList.Count;
        }


        public MapItem GetNextMap()
        {
            // Clamped: with 5 maps and index 4 selected, the index stays 4 and the same map is
            // returned again.
            if (_currentMapSelected < _totalMap - 1)
                _currentMapSelected++;

            return _itemUiList[_currentMapSelected].MapItem;
        }

        public MapItem GetPrevMap()
        {
            // Clamped at 0, so at the first map the same map is returned.
            if (_currentMapSelected > 0)
                _currentMapSelected--;

            return _itemUiList[_currentMapSelected].MapItem;
        }

        public int MapIdToPosition(int mapId)
        {
            for (var i = 0; i < _itemUiList.Count; i++)
            {
                if (mapId == _itemUiList[i].MapId)
                {
                    return i;
                }
            }
            return -1;
        }

        public MapItem GetMapAt(int position)
        {
            // A position at or past the icon count gives null; a negative one throws.
            if (position < _itemUiList.Count)
            {
                return _itemUiList[position].MapItem;
            }
            return null;
        }

        public void SetData()
        {
            // The stage's map id list must hold at least as many entries as there are icons,
            // matched by index.
            var mapIdList = _mapDatabaseManager.StagesData[stageId].MapList;

            for (var i = 0; i < _itemUiList.Count; i++)
            {
                var item = _itemUiList[i];
                item.MapId = mapIdList[i];
                item.MapItem = _mapDatabaseManager.GetMapItem(item.MapId);
            }
        }
    }
}

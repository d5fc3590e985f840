/*
 * Builds and maintains the scrolling list of floor rows. Refresh grows the row pool from a prefab
 * to match the floor data and refreshes or hides each row; a frame later it scrolls to the current
 * floor and selects it. A floor tap moves a shared highlight border onto the tapped row, and
 * FloorDataChanged refreshes the matching row, or every row for -1.
 */
using UnityEngine;
using UnityEngine.UI;
using Common.Utilities;
using Tower.Logic;
using System.Collections.Generic;
using System;
using UniRx;
using Models;
using Common;

namespace Tower.UiControlder
{
    public class TowerUiManager : MonoBehaviour
    {
        [SerializeField]
        private GameObject floorPrefab;

        [SerializeField]
        private ScrollRect scrollRect;

        [SerializeField]
        private RectTransform floorContainer;

        [SerializeField]
        private RectTransform borderFloorSelect;

        [SerializeField]
        private UIControlder.UpdateScrollSize updateScrollSize;

        private TowerManager towerManager;

        private List<FloorUiHandler> floorUiList = new List<FloorUiHandler>();

        private CompositeDisposable disposable = new CompositeDisposable();

        private void Awake()
        {
            towerManager = TowerManager.Instance;

            // Seeds the pool from the FloorUiHandler children already under the container, so rows
            // placed in the scene are used before any prefab instance.
            floorUiList = floorContainer.GetListComponent<FloorUiHandler>();
        }

        private void OnDisable()
        {
            disposable.Clear();
        }

        private void OnEnable()
        {
            MessageBroker.Default.Receive<FloorClickEvent>().Subscribe(OnFloorClicked)
                .AddTo(disposable);

            MessageBroker.Default.Receive<FloorDataChanged>().Subscribe(OnDataFloorChange)
                .AddTo(disposable);
        }

        private void OnDataFloorChange(FloorDataChanged floorDataChanged)
        {
            int floorId = floorDataChanged.FloorId;

            List<FloorData> floorData = TowerManager.Instance.FloorDataList;
            int floorClear = TowerManager.Instance.UserData.CurrentFloorCleared;

            // -1 stands for every floor.
            if (floorId == -1) { Refresh(); return; }

            for (int i = 0; i < floorUiList.Count; i++)
            {
                // Refreshes only the first row whose floor id matches the changed id, then stops.
                // If no row matches, nothing changes.
                if (floorUiList[i].floorData.Id == floorId)
                {
                    floorUiList[i].Refresh(towerManager.GetFloorData(floorId),
                        towerManager.GetAtkChance(floorData[i].Id), floorClear);

                    return;
                }
            }
        }

        private void OnFloorClicked(FloorClickEvent floorClickEvent)
        {
            // Reparenting the border to the row's placeholder and zeroing its position puts it
            // over that row, so it scrolls with the row.
            borderFloorSelect.SetParent(floorClickEvent.FloorBorderHolder);
            borderFloorSelect.anchoredPosition3D = Vector3.zero;
        }

        public void Refresh()
        {
            List<FloorData> floorDatas = TowerManager.Instance.FloorDataList;

            var dataCount = floorDatas.Count;

            int currentFloorIndex = floorUiList.Count;

            // The pool only grows: handlers for indices from the current count up to the data
            // count are appended, and surplus rows are hidden below rather than destroyed.
            if (currentFloorIndex < dataCount)
            {


                List<FloorUiHandler> temp;

                TrashMan.AddMissingItemToList<FloorUiHandler>(currentFloorIndex, dataCount,
                    floorPrefab, floorContainer, out temp, Vector3.one);

                floorUiList.AddRange(temp);
            }


            int floorCount = floorDatas.Count;
            int floorClear = TowerManager.Instance.UserData.CurrentFloorCleared;

            int currentFloorEnter = TowerManager.Instance.currentFloorEnter;

            // A value of -1 falls back to the highest cleared floor id for the initial selection.
            if (currentFloorEnter == -1)
            {
                currentFloorEnter = floorClear;
            }

            for (int i = 0; i < floorUiList.Count; i++)
            {
                if (i < floorCount)
                {
                    floorUiList[i].Refresh(floorDatas[i],
                        towerManager.GetAtkChance(floorDatas[i].Id), floorClear);
                }

                floorUiList[i].SetActive(i < floorCount);
            }

            updateScrollSize.UpdateContentSizeOfGrid(true);

            Observable.TimerFrame(1)
                .Subscribe(
                    l => {
                        // The snap index is at least 1 and the click index at least 0, so -1 or 0
                        // never indexes below the list. A value of 0 snaps to row 1 and selects
                        // row 0, while 5 snaps to row 5 and selects it. The click only publishes
                        // if that row is clickable.
                        SnapTo(floorUiList[currentFloorEnter > 1 ? (currentFloorEnter) : 1].rectTransform());

                        floorUiList[currentFloorEnter > 0 ? (currentFloorEnter) : 0].OnFloorClicked();
                    })
                .AddTo(disposable);
        }

        public void SnapTo(RectTransform target)
        {
            // Forces a layout pass so the world positions read below are current.
            Canvas.ForceUpdateCanvases();

            // The content's anchored position is set to the offset between the content and the
            // target, both taken in the scroll rect's local space. This moves the target toward
            // the scroll rect's origin.
            floorContainer.anchoredPosition =
                (Vector2)scrollRect.transform.InverseTransformPoint(floorContainer.transform.position)
                - (Vector2)scrollRect.transform.InverseTransformPoint(target.transform.position);
        }
    }
}

/*
 * Lists arena leaderboard rows from rankData, reusing row objects under the container and hiding
 * any rows beyond the data.
 */
using System;
using System.Collections.Generic;
using Services;
using UIControlder;
using UniRx;
using UnityEngine;

namespace Arena_System.Ui
{
    public class ArenaRankUi : MonoBehaviour
    {
        [SerializeField] private GameObject  itemPrefab;
        [SerializeField] private RectTransform container;
        [HideInInspector] public  List<PlayerInfo> rankData;

        private List<ArenaRankItemUi> itemRankList = new List<ArenaRankItemUi>();
        private          CompositeDisposable disposable   = new CompositeDisposable();

        private void Awake()
        {
            // Rows already placed under the container are collected so Refresh reuses them.
            itemRankList = container.GetListComponent<ArenaRankItemUi>();
        }

        public void Refresh()
        {
            var tmp = new List<ArenaRankItemUi>();
            // The existing and required counts go to TrashMan, and any rows it returns are
            // appended to the list.
            TrashMan.AddMissingItemToList<ArenaRankItemUi>(itemRankList.Count, rankData.Count, itemPrefab, container,
                out tmp);
            itemRankList.AddRange(tmp);
            var dataCount = rankData.Count;
            // With 5 rows and 3 entries, rows 0 to 2 show data and rows 3 and 4 are hidden.
            for (var i = 0; i < itemRankList.Count; i++)
            {
                if (i < dataCount)
                {
                    itemRankList[i].ShowPlayerInfo(rankData[i]);
                }

                itemRankList[i].SetActive(i < dataCount);
            }

            // The layout is updated one frame later so the scroll size reflects this frame's row
            // changes.
            Observable.TimerFrame(1).Subscribe(l => { container.GetComponent<UpdateScrollSize>().UpdateVerticleLayout(); }).AddTo(disposable);
        }
    }
}

/*
 * Scene component that binds three box UI objects to the free, silver and gold chests, each with
 * its BoxDataBase settings, and schedules a UI refresh shortly after it is enabled.
 */
using System.Collections.Generic;
using GameEvent;
using LuckySummon.Data;
using UnityEngine;


namespace LuckySummon
{
    public class LuckySummonSceneManager : MonoBehaviour
    {
        [SerializeField] private List<LuckyBoxUi> boxObj;
        [SerializeField] private BoxDataBase boxDataBase;

        private void Awake()
        {
            InitSummonBox();
        }

        private void OnEnable()
        {
            // Invoke takes a delay in seconds, so RefreshUi runs about one frame later, not inside
            // OnEnable.
            Invoke(nameof(RefreshUi), Time.deltaTime);
        }

        /// <summary>
        /// boxObj needs at least three entries, each with a SummonBox component, and their order
        /// matters: index 0 gets FreeChest with boxFree, index 1 gets SilverChest with box20Gem,
        /// and index 2 gets GoldChest with box200Gem.
        /// </summary>
        private void InitSummonBox()
        {
            var box = boxObj[0].GetComponent<SummonBox>();
            box.BoxType = LuckyBoxType.FreeChest;
            box.SummonBoxData = boxDataBase.boxFree;

            box = boxObj[1].GetComponent<SummonBox>();
            box.BoxType = LuckyBoxType.SilverChest;
            box.SummonBoxData = boxDataBase.box20Gem;

            box = boxObj[2].GetComponent<SummonBox>();
            box.BoxType = LuckyBoxType.GoldChest;
            box.SummonBoxData = boxDataBase.box200Gem;
        }

        private void RefreshUi()
        {
            
        }
    }
}

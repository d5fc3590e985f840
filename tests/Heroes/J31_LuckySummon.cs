using System;
using System.Collections.Generic;
using System.IO;
using Common.Utilities;
using LuckySummon;
using LuckySummon.Data;
using UnityEngine;
using Xunit;

namespace Tests.Heroes
{
    public class J31_LuckySummon : GameTest
    {
        [Fact]
        public void J31_LuckySummon_BoxesGetTheirDataAndTheCooldownIsKept()
        {
            var boxes = new List<LuckyBoxUi>();
            for (int i = 0; i < 3; i++)
            {
                var box = new GameObject("Box" + i);
                box.AddComponent<SummonBox>();
                boxes.Add(box.AddComponent<LuckyBoxUi>());
            }

            var scenePrefab = EngineHost.CreatePrefab("Lucky Summon");
            var manager = scenePrefab.AddComponent<LuckySummonSceneManager>();
            var database = Resources.Load<BoxDataBase>("Assets/BoxDataBase");
            EngineHost.Set(manager, "boxObj", boxes);
            EngineHost.Set(manager, "boxDataBase", database);
            UnityEngine.Object.Instantiate(scenePrefab);

            var gold = boxes[2].GetComponent<SummonBox>();
            Assert.Equal(LuckyBoxType.GoldChest, gold.BoxType);
            Assert.Same(database.box200Gem, gold.SummonBoxData);
            Assert.Equal(LuckyBoxType.FreeChest, boxes[0].GetComponent<SummonBox>().BoxType);

            var cooldown = Singleton<LuckyBoxColdDownTimeData>.Instance;
            Assert.Equal(0, cooldown.GetLastTimeFreeOpenOfBox(LuckyBoxType.FreeChest));
            Assert.Equal(-1, cooldown.GetLastTimeFreeOpenOfBox(LuckyBoxType.GoldChest));
            var opened = DateTime.Now.Ticks;
            cooldown.UpdateLastTimeFreeOpenBox(LuckyBoxType.FreeChest, opened);

            HeroesScene.Restart();
            Assert.Equal(opened, Singleton<LuckyBoxColdDownTimeData>.Instance.GetLastTimeFreeOpenOfBox(LuckyBoxType.FreeChest));

            // A damaged save starts over instead of failing.
            File.WriteAllText(DataPath + LuckyBoxColdDownTimeData.storageFile, "{not json");
            HeroesScene.Restart();
            Assert.Equal(0, Singleton<LuckyBoxColdDownTimeData>.Instance.GetLastTimeFreeOpenOfBox(LuckyBoxType.FreeChest));
        }
    }
}

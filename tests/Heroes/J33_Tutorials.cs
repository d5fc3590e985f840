using System.Collections.Generic;
using Tutorial;
using UnityEngine;
using Xunit;

namespace Tests.Heroes
{
    public class J33_Tutorials : GameTest
    {
        static TutorialManager StartTutorialManager()
        {
            var tutorial = EngineHost.CreatePrefab("Unlock Boss Mode Tutorial");
            tutorial.AddComponent<UnlockBossModeTutorial>().tutType = TutorialType.UnlockBossMode;
            var go = new GameObject("GameSingleton");
            go.SetActive(false);
            var singleton = go.AddComponent<GameSingleton>();
            var manager = go.AddComponent<TutorialManager>();
            var finger = new GameObject("Finger").AddComponent<TutorialFinger>();
            EngineHost.Set(manager, "tutorialPrefabs", new List<TutorialController> {tutorial.GetComponent<UnlockBossModeTutorial>()});
            EngineHost.Set(manager, "tutFinger", finger);
            EngineHost.Set(singleton, "tutorialManager", manager);
            EngineHost.Set(singleton, "screenCoverManager", go.AddComponent<ScreenCoverManager>());
            go.SetActive(true);
            return manager;
        }

        [Fact]
        public void J33_Tutorials_UnlockBossModeStepsThroughAndIsSaved()
        {
            var manager = StartTutorialManager();
            var buttons = new List<UnityEngine.UI.Button>();
            for (int id = 1101; id <= 1105; id++)
            {
                var anchor = new GameObject("Anchor" + id);
                anchor.SetActive(false);
                anchor.AddComponent<RectTransform>();
                buttons.Add(anchor.AddComponent<UnityEngine.UI.Button>());
                EngineHost.Set(anchor.AddComponent<TutorialAnchor>(), "anchorId", id);
                anchor.SetActive(true);
            }

            manager.SelectTut(TutorialType.UnlockBossMode);
            Assert.True(manager.IsDoingTutorial());
            Assert.True(manager.IsClearStepATutorial(TutorialType.UnlockBossMode));
            manager.SelectTut(TutorialType.UnlockBossMode); // one runs already: no second copy
            Assert.Single(UnityEngine.Object.FindObjectsOfType<UnlockBossModeTutorial>());

            EngineHost.Run(1f);
            Assert.True(manager.TutFinger.gameObject.activeSelf);
            for (int step = 0; step < 5 && manager.IsDoingTutorial(); step++)
            {
                buttons[step].onClick.Invoke(); // the control the finger points at
                EngineHost.Run(1f);
            }

            Assert.False(manager.IsDoingTutorial());
            Assert.True(manager.IsCompleteTutorial(TutorialType.UnlockBossMode));
            HeroesScene.Restart();
            manager = StartTutorialManager();
            Assert.True(manager.IsCompleteTutorial(TutorialType.UnlockBossMode));
            Assert.False(manager.IsCompleteTutorial(TutorialType.GetStart));
        }
    }
}

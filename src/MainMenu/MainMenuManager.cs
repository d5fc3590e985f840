using System;
using System.Collections.Generic;
using Assets.Scripts.GameEvent.Events.HeroShop;
using Common.Utilities;
using GameEvent;
using GameEvent.Events.Common;
using UniRx;
using UnityEngine;

namespace MainMenu
{
    // Switches the screens of the "Main Menu" scene on ShowMainMenuScreenEvent and steps back on BackToLastMenuScreenEvent.
    public class MainMenuManager : MonoBehaviour
    {
        [Serializable]
        public class ScreenPanel
        {
            public ScreenMainMenu screen;
            public GameObject panel;
        }

        [SerializeField] private List<ScreenPanel> screens = new List<ScreenPanel>();

        private static readonly List<ScreenMainMenu> screenStack = new List<ScreenMainMenu>();
        public static ScreenMainMenu currentScreen = ScreenMainMenu.Village;

        private EventDispatcher eventDispatcher;
        private readonly CompositeDisposable disposable = new CompositeDisposable();

        public static void AddSceneToStack(ScreenMainMenu screen)
        {
            screenStack.Add(screen);
        }

        private void Awake()
        {
            eventDispatcher = Singleton<EventDispatcher>.Instance;
            eventDispatcher.AddListener<ShowMainMenuScreenEvent>(HandleOnShowScreen);
            eventDispatcher.AddListener<BackToLastMenuScreenEvent>(HandleOnBack);
            MessageBroker.Default.Receive<OpenHeroShopEvent>().Subscribe(HandleOnOpenHeroShop).AddTo(disposable);
            if (currentScreen == ScreenMainMenu.None) currentScreen = ScreenMainMenu.Village;
            ShowOnly(currentScreen);
        }

        private void OnDestroy()
        {
            disposable.Dispose();
            if (eventDispatcher == null) return;
            eventDispatcher.RemoveListener<ShowMainMenuScreenEvent>(HandleOnShowScreen);
            eventDispatcher.RemoveListener<BackToLastMenuScreenEvent>(HandleOnBack);
        }

        private void HandleOnShowScreen(ShowMainMenuScreenEvent e)
        {
            if (e.screen != currentScreen)
            {
                screenStack.Add(currentScreen);
                currentScreen = e.screen;
                ShowOnly(currentScreen);
            }
            e.actOnSwitchScreen?.Invoke();
            e.actionOnLoadComplete?.Invoke();
        }

        private void HandleOnBack(BackToLastMenuScreenEvent e)
        {
            if (screenStack.Count == 0) return;
            currentScreen = screenStack[screenStack.Count - 1];
            screenStack.RemoveAt(screenStack.Count - 1);
            ShowOnly(currentScreen);
        }

        private void HandleOnOpenHeroShop(OpenHeroShopEvent e)
        {
            HandleOnShowScreen(new ShowMainMenuScreenEvent(ScreenMainMenu.Shop));
            MessageBroker.Default.Publish(new OpenSpecialShopTabEvent(e.Tab));
        }

        private void ShowOnly(ScreenMainMenu screen)
        {
            foreach (var s in screens)
                if (s.panel != null && s.screen != screen) s.panel.SetActive(false);
            foreach (var s in screens)
                if (s.panel != null && s.screen == screen) s.panel.SetActive(true);
        }
    }
}

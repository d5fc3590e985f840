using UnityEngine;
using GameEvent;
using GameEvent.Contracts;
using GameEvent.Events;
using System;

namespace MainMenu
{
    public enum ScreenMainMenu
    {
        Hero,
        Village,
        Shop,
        SpecialShop
    }
}

public class ShowMainMenuScreenEvent : IGameEvent
{
    public MainMenu.ScreenMainMenu screen;
    public Action actOnSwitchScreen;
    public Action actionOnLoadComplete;
    public ShowMainMenuScreenEvent(MainMenu.ScreenMainMenu screen = MainMenu.ScreenMainMenu.Village, Action act = null)
    {
        this.screen = screen;
        this.actOnSwitchScreen = act;
    }

    public ShowMainMenuScreenEvent(MainMenu.ScreenMainMenu screen = MainMenu.ScreenMainMenu.Village, 
        Action actOnSwitchScreen = null, Action actionOnLoadComplete = null)
    {
        this.screen = screen;
        this.actOnSwitchScreen = actOnSwitchScreen;
        this.actionOnLoadComplete = actionOnLoadComplete;
    }
}

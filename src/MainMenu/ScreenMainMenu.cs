/*
 * Names main-menu screens, numbered implicitly from 0; None is the default and HeroShop2 is 17, so
 * reordering renumbers the screens.
 */
using UnityEngine;
using GameEvent;
using GameEvent.Contracts;
using GameEvent.Events;
using System;

namespace MainMenu
{
    public enum ScreenMainMenu
    {
        None,
        Village,
        Maps,
        Inventory,
        Summon,
        Creep,
        Boss,
        ShopHero,
        Shop,
        Craft,
        Collection,
        Tower,
        Arena,
        ArenaShop,
        CongSyvaza,
        CtTowerUpgrade,
        ModePickerPopup,
        HeroShop2,
        Hero,
        SpecialShop
    }
}

/// <summary>
/// Event object that names the main-menu screen to show and carries two optional callbacks. It
/// holds its data in public fields. Nothing here calls the callbacks.
/// </summary>
public class ShowMainMenuScreenEvent : IGameEvent
{
    public MainMenu.ScreenMainMenu screen;
    public Action actOnSwitchScreen;
    public Action actionOnLoadComplete;
    /// <summary>
    /// Two-argument form that sets only the switch callback and leaves actionOnLoadComplete null.
    /// C# prefers an overload that needs no default values, so a call with exactly a screen and one
    /// Action binds here rather than to the constructor below.
    /// </summary>
    public ShowMainMenuScreenEvent(MainMenu.ScreenMainMenu screen, Action act)
    {
        this.screen = screen;
        this.actOnSwitchScreen = act;
    }

    /// <summary>
    /// With no arguments, the screen is Village and both callbacks are null.
    /// </summary>
    public ShowMainMenuScreenEvent(MainMenu.ScreenMainMenu screen = MainMenu.ScreenMainMenu.Village, 
        Action actOnSwitchScreen = null, Action actionOnLoadComplete = null)
    {
        this.screen = screen;
        this.actOnSwitchScreen = actOnSwitchScreen;
        this.actionOnLoadComplete = actionOnLoadComplete;
    }
}

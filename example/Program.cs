using System;
using UnityEngine;

// Unity's part of starting the game: load the "Home" scene, then run frames until its warm-up ends.
public static class Program
{
    public static int Main()
    {
        var home = HomeScene.Load();
        bool booted = EngineHost.RunUntil(() => HomeScene.Booted(home), 30f);
        Console.WriteLine(booted
            ? $"Home booted at {Time.time:0.0}s: loading slider {home.Slider.value}, " +
              (home.AuthenticatedButtons.activeSelf ? "signed-in buttons shown" : "sign-in buttons shown")
            : "Home did not finish its warm-up");
        return booted ? 0 : 1;
    }
}

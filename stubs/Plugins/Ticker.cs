// Stand-in plumbing shared by the plug-in stand-ins: runs their timers and tweens on UnityEngine.EngineHost.FrameTick.
using System;
using System.Collections.Generic;
using UnityEngine;

internal static class Ticker
{
    private static readonly List<Func<float, bool>> items = new List<Func<float, bool>>();

    // step(dt) is called once each frame after it is added; it returns false (or throws, which is logged) to be dropped.
    public static void Add(Func<float, bool> step)
    {
        EngineHost.FrameTick -= Tick;
        EngineHost.FrameTick += Tick;
        items.Add(step);
    }

    private static void Tick(float dt)
    {
        foreach (var step in items.ToArray())
        {
            bool keep;
            try { keep = step(dt); }
            catch (Exception e)
            {
                Debug.LogException(e);
                keep = false;
            }
            if (!keep) items.Remove(step);
        }
    }
}

// Shared plumbing of the service stand-ins (no SDK type): the local account setting, state kept per persistent-data folder, and the next-frame queue.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ServiceStandIns
{
    internal static class Device
    {
        /// <summary>The local account that Google Play Games, Social and Facebook sign in (setting GAME_LOCAL_ACCOUNT).</summary>
        public static string Account => Setting("GAME_LOCAL_ACCOUNT", "Player");

        /// <summary>Friend ids of the local account that a Facebook invite goes to (setting GAME_LOCAL_FRIENDS, comma-separated).</summary>
        public static string[] Friends => Setting("GAME_LOCAL_FRIENDS", "").Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);

        public static string Folder => Application.persistentDataPath;

        static string Setting(string name, string fallback)
        {
            var v = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrWhiteSpace(v) ? fallback : v.Trim();
        }

        public static string NewId() => Guid.NewGuid().ToString("N").Substring(0, 28);
    }

    /// <summary>A value made afresh for each persistent-data folder (a new folder is a new device).</summary>
    internal sealed class PerDevice<T> where T : class
    {
        readonly Func<string, T> make;
        string folder;
        T value;
        public PerDevice(Func<string, T> make) { this.make = make; }

        public T Get()
        {
            var f = Device.Folder;
            if (value == null || f != folder) { folder = f; value = make(f); }
            return value;
        }
    }

    /// <summary>Runs the SDKs' callbacks on the main thread at the next frame (EngineHost.FrameTick), as the real SDKs answer later.</summary>
    internal static class NextFrame
    {
        static readonly List<(string folder, Action action)> queue = new List<(string, Action)>();

        public static void Post(Action action)
        {
            lock (queue) queue.Add((Device.Folder, action));
            EngineHost.FrameTick -= Run;
            EngineHost.FrameTick += Run;
        }

        static void Run(float deltaTime)
        {
            List<(string folder, Action action)> now;
            lock (queue) { now = new List<(string, Action)>(queue); queue.Clear(); }
            var current = Device.Folder;
            foreach (var (folder, action) in now)
            {
                if (folder != current) continue; // left over from another device (test)
                try { action(); }
                catch (Exception e) { Debug.LogError(e.ToString()); }
            }
        }
    }
}

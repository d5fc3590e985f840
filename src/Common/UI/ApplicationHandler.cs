using System;
using System.Collections.Generic;
using UnityEngine;

// Routes the device back key to the handler registered last whose owner is still active, and the
// application pause to its listeners.
public class ApplicationHandler : MonoBehaviour
{
    private static readonly List<KeyValuePair<GameObject, Action>> backListeners = new List<KeyValuePair<GameObject, Action>>();
    private static event Action<bool> onApplicationPause;
    private static ApplicationHandler instance;

    public static bool IsAllowBack { get; set; } = true;
    public static bool IsForceByTutorial { get; set; }

    public static void AddBackPressListenner(Action action, GameObject owner)
    {
        EnsureInstance();
        backListeners.RemoveAll(l => l.Key == owner);
        backListeners.Add(new KeyValuePair<GameObject, Action>(owner, action));
    }

    public static void ListenToApplicationPause(Action<bool> listener)
    {
        EnsureInstance();
        onApplicationPause -= listener;
        onApplicationPause += listener;
    }

    public static void UnListenToApplicationPause(Action<bool> listener)
    {
        onApplicationPause -= listener;
    }

    public static bool OnBackPress()
    {
        if (!IsAllowBack || !GameEventSystem.Enable) return false;
        backListeners.RemoveAll(l => l.Key == null);
        for (int i = backListeners.Count - 1; i >= 0; i--)
        {
            if (!backListeners[i].Key.activeInHierarchy) continue;
            backListeners[i].Value?.Invoke();
            return true;
        }
        return false;
    }

    private static void EnsureInstance()
    {
        if (instance != null) return;
        var go = new GameObject("ApplicationHandler");
        DontDestroyOnLoad(go);
        instance = go.AddComponent<ApplicationHandler>();
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape)) OnBackPress();
    }

    private void OnApplicationPause(bool pause)
    {
        onApplicationPause?.Invoke(pause);
    }
}

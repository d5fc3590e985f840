using System;
using System.Collections;
using System.Collections.Generic;
using BossSystem.Data;
using Common.Utilities;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace CommonComponents.Managers
{
    // Loads scenes by name over a stack: a pushed scene (the battle) returns to the one below it on BackPress.
    public class StackSceneManager : Singleton<StackSceneManager>
    {
        private readonly List<string> sceneStack = new List<string>();
        private Action onSceneLoaded;

        public MapScreenInfoStruct MapScreenInfo { get; set; }
        public BossType BossTypeSelected { get; set; }

        private void Awake()
        {
            SceneManager.sceneLoaded += HandleOnSceneLoaded;
        }

        private void OnDestroy()
        {
            SceneManager.sceneLoaded -= HandleOnSceneLoaded;
        }

        public void LoadScene(string sceneName, bool isPush = true, bool showLoading = true, Action onLoaded = null, float delay = 0f)
        {
            if (!isPush) sceneStack.Clear();
            sceneStack.Add(sceneName);
            StartCoroutine(Load(sceneName, showLoading, onLoaded, delay));
        }

        public void BackPress(bool showLoading)
        {
            if (sceneStack.Count < 2) return;
            sceneStack.RemoveAt(sceneStack.Count - 1);
            StartCoroutine(Load(sceneStack[sceneStack.Count - 1], showLoading, null, 0f));
        }

        private IEnumerator Load(string sceneName, bool showLoading, Action onLoaded, float delay)
        {
            if (showLoading) GameEventSystem.Enable = false;
            if (delay > 0f) yield return new WaitForSecondsRealtime(delay);
            onSceneLoaded = onLoaded;
            SceneManager.LoadScene(sceneName);
        }

        private void HandleOnSceneLoaded(Scene scene, LoadSceneMode mode)
        {
            GameEventSystem.Enable = true;
            var action = onSceneLoaded;
            onSceneLoaded = null;
            action?.Invoke();
        }
    }
}

using System.Collections;
using System.Collections.Generic;
using Common.Utilities;
using GameEvent;
using GameEvent.Events;
using UnityEngine;

// Shows and hides panels behind a dark cover on ShowUIWithCoverEvent, blocks the screen while a
// LoadingScreenEvent's work runs (and for the tutorials).
public class ScreenCoverManager : MonoBehaviour
{
    [SerializeField] private GameObject coverCanvas;
    [SerializeField] private GameObject blockLayer;

    private readonly List<RectTransform> openedPanels = new List<RectTransform>();
    private EventDispatcher eventDispatcher;

    private void Awake()
    {
        eventDispatcher = Singleton<EventDispatcher>.Instance;
        eventDispatcher.AddListener<ShowUIWithCoverEvent>(HandleOnShowUIWithCover);
        eventDispatcher.AddListener<LoadingScreenEvent>(HandleOnLoadingScreen);
    }

    private void OnDestroy()
    {
        if (eventDispatcher == null) return;
        eventDispatcher.RemoveListener<ShowUIWithCoverEvent>(HandleOnShowUIWithCover);
        eventDispatcher.RemoveListener<LoadingScreenEvent>(HandleOnLoadingScreen);
    }

    public void BlockScreen(bool isBlock)
    {
        if (blockLayer != null) blockLayer.SetActive(isBlock);
    }

    public void DisableCoverCanvas()
    {
        openedPanels.Clear();
        if (coverCanvas != null) coverCanvas.SetActive(false);
    }

    private void HandleOnShowUIWithCover(ShowUIWithCoverEvent e)
    {
        openedPanels.RemoveAll(p => p == null || p == e.panel);
        if (e.panel != null)
        {
            if (e.isShow) openedPanels.Add(e.panel);
            e.panel.gameObject.SetActive(e.isShow);
        }
        if (coverCanvas != null) coverCanvas.SetActive(openedPanels.Count > 0);
    }

    private void HandleOnLoadingScreen(LoadingScreenEvent e)
    {
        StartCoroutine(Loading(e.OnDone));
    }

    private IEnumerator Loading(System.Action onDone)
    {
        BlockScreen(true);
        yield return null;
        onDone?.Invoke();
        BlockScreen(false);
    }
}

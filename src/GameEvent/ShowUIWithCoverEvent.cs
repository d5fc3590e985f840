using GameEvent.Contracts;
using UnityEngine;

public class ShowUIWithCoverEvent : IGameEvent
{
    public RectTransform panel;
    public bool isShow;
    public bool isAffectToMainMenu;
    public float canvasCoverRadius;
    public bool showCoroutine;

    public ShowUIWithCoverEvent(RectTransform panel, bool isShow, bool isAffectToMainMenu = false, float canvasCoverRadius = 230f, bool showCoroutine = false)
    {
        this.panel = panel;
        this.isShow = isShow;
        this.isAffectToMainMenu = isAffectToMainMenu;
        this.canvasCoverRadius = canvasCoverRadius;
        this.showCoroutine = showCoroutine;
    }
}

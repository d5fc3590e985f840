// Stand-in for EasyTouch Controls' ETCButton: holds its sprites and visibility; onUp is raised when the button is released.
using UnityEngine;
using UnityEngine.Events;

public class ETCButton : MonoBehaviour
{
    public class OnUPHandler : UnityEvent { }

    public bool visible = true;
    public Sprite normalSprite;
    public Sprite pressedSprite;
    public OnUPHandler onUp = new OnUPHandler();
}

/*
 * Places an avatar image under a given parent and, when clicked, reports its sibling index so the
 * caller can map the click back to a list position.
 */
using System;
using GameEvent;
using UnityEngine;
using UnityEngine.UI;


namespace MainMenu
{
    public class AvatarElementButton : MonoBehaviour
    {
        [SerializeField] private Image avatarImage;

        [SerializeField] private RectTransform rectTransform;

        private Action<int> onAvatarClicked;

        public RectTransform RectTransform => rectTransform;

        public void SetAvatar(RectTransform parent, Sprite ava, Action<int> click)
        {
            rectTransform.SetParent(parent);
            rectTransform.localScale = Vector3.one;
            rectTransform.anchoredPosition3D = Vector3.zero;

            avatarImage.sprite = ava;

            if (click != null)
            {
                // Each non-null handler passed here is added to the earlier ones and none are
                // removed, so repeated calls leave several handlers attached.
                onAvatarClicked += click;
            }
        }

        public void OnClick()
        {
            if (this.onAvatarClicked != null)
            {
                // The index is read at click time, so it follows any reordering of siblings that
                // happens after setup.
                this.onAvatarClicked.Invoke(this.rectTransform.GetSiblingIndex());
            }
        }
    }
}

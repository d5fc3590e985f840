/*
 * One buff icon that shows its sprite on both button states and reports press and release as popup
 * open and close events.
 */
using Arena_System.Data;
using Arena_System.Logic;
using Common.Utilities;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
namespace Arena_System.Ui.BuffBar {
	public class IconBuffUi : MonoBehaviour {

		[SerializeField] Image icon;

		[SerializeField] ETCButton button;

		[HideInInspector] public BuffType buffType;

		/// <summary>
		/// buffType must be set before this call. For None the button is hidden and the sprites
		/// stay as they were.
		/// </summary>
		public void RefreshUi (Sprite iconSpr) {
			button.visible = buffType != BuffType.None;
			if (buffType == BuffType.None) return;
			button.normalSprite = iconSpr;
			button.pressedSprite = iconSpr;
			icon.sprite = iconSpr;
		}

		public void SetActive (bool active = false) {
			gameObject.SetActive (active);
		}

		public void OnIconPress () {
			MessageBroker.Default.Publish (new ShowBuffDetailPopupEvent (buffType, true));
		}

		public void OnUp () {
			MessageBroker.Default.Publish (new ShowBuffDetailPopupEvent (buffType, false));
		}
	}
}

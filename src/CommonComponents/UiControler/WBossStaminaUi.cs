/*
 * Shows boss stamina as value over the configured WBOSS_ATK_CHANGE. It listens for
 * WBossStaminaChangeEvent on the singleton EventDispatcher only while enabled. The listener is
 * added in OnEnable and removed in OnDisable, so a disabled object is not updated and shows its
 * last value.
 */
using UnityEngine;
using UnityEngine.UI;
using GameEvent;
using Common.Utilities;
using GameEvent.Events.Boss;
using GameConfigs;

namespace CommonComponents.UiControler
{
	public class WBossStaminaUi : MonoBehaviour
	{
		[SerializeField]
		Text textValue;

		EventDispatcher eventDispatcher;

		void OnEnable()
		{
			if (eventDispatcher == null)
			{
				// The dispatcher is cached on first enable, so later enables reuse it.
				eventDispatcher = Singleton<EventDispatcher>.Instance;
			}
			eventDispatcher.AddListener<WBossStaminaChangeEvent>(OnValueChange);
		}
		void OnDisable()
		{
			if (eventDispatcher != null)
			{
				eventDispatcher.RemoveListener<WBossStaminaChangeEvent>(OnValueChange);
			}
		}
		private void OnValueChange(WBossStaminaChangeEvent @event)
		{
			SetValue(@event.Value);
		}

		/// <summary>
		/// SetValue can also be called directly, for example to show an initial value before any
		/// event arrives.
		/// </summary>
		public void SetValue(int value)
		{
			textValue.text = string.Format("{0}/{1}", value, Singleton<GameConfigManager>.Instance.GetValue().WBOSS_ATK_CHANGE);
		}
		public Text TextValue
		{
			get
			{
				return textValue;
			}
		}
	}
}

/*
 * Resource label that shows the serialized resource type with group separators; its add button
 * does nothing.
 */
using GameEvent.Events;

namespace CommonComponents.UiControler
{
    public class CTCoinValueUi : BasePlayerResourceUi
    {
        public override void OnBtnAddValueClicked()
        {
        }

        public override void RefreshUi()
        {
            TextValue.text = string.Format("{0:N0}", _playerManager.GetValue(this._resourceType));
        }
    }
}

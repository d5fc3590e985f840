/// <summary>
/// None is last, so an unset field defaults to Sound, not None.
/// </summary>
public enum ToggleSettingID
{
    Sound,
    Music,
    Vibration,
    Language,
    BattleLostAlert,
    InventoryFullAlert,
    AutoPickReward,
    Notification,
    None
}

using GameEvent.Contracts;

public class ToggleGameSettingEvent : IGameEvent
{
    public ToggleSettingID settingID;

    public ToggleGameSettingEvent(ToggleSettingID settingID)
    {
        this.settingID = settingID;
    }
}

using System;
using System.Globalization;
using Common.Utilities;
using GameConfigs;
using UnityEngine;

// Overrides the game config's defaults with the remote settings that carry a field's name.
public class UnityRemoteConfigManager : Singleton<UnityRemoteConfigManager>
{
    public void WarmUp()
    {
        var config = Singleton<GameConfigManager>.Instance.Config;
        foreach (var field in typeof(GameConfigScripableObject).GetFields())
        {
            var value = RemoteSettings.GetString(field.Name, null);
            if (value != null)
                field.SetValue(config, Convert.ChangeType(value, field.FieldType, CultureInfo.InvariantCulture));
        }
    }
}

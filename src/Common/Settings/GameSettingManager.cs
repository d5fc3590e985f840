using System;
using System.Collections.Generic;
using Common.Utilities;
using GameEvent;
using MainMenu;
using Newtonsoft.Json;
using UnityEngine;

// Game settings (sound, music, vibration, notification, battle alerts, language) kept in PlayerPrefs
// and in the cloud copy, and the localisation lookup.
public class GameSettingManager : MonoBehaviour
{
    private const string SettingKey = "GameSetting";
    private const string LocalizationPath = "Data/Localization";

    [Serializable]
    private class SettingData
    {
        public bool isSoundOn = true;
        public bool isMusicOn = true;
        public bool isVibrateOn = true;
        public bool isNotificationOn = true;
        public bool isStopOnBattleLost = true;
        public bool isStopOnInventoryFull = true;
        public bool isAutoPickReward;
        public Language currentLanguage = Language.ENG;
        public bool isSelectedLanguage;
        public long lastTimeBackup;
    }

    [SerializeField] private AudioSource buttonClickSound;

    private static GameSettingManager instance;
    private static Dictionary<string, string[]> localization;
    private static bool settingsLoaded;

    public static bool isSoundOn = true;
    public static bool isMusicOn = true;
    public static bool isVibrateOn = true;
    public static bool isNotificationOn = true;
    public static bool isStopOnBattleLost = true;
    public static bool isStopOnInventoryFull = true;
    public static bool isAutoPickReward;
    public static Language currentLanguage = Language.ENG;
    public static int selectedSpellIndex = -1;
    public static event Action onLanguageUpdated;

    private static bool isSelectedLanguage;
    private static long lastTimeBackup;

    public bool IsSelectedLanguage
    {
        get => isSelectedLanguage;
        set
        {
            isSelectedLanguage = value;
            Save();
        }
    }

    public string JsonDataFormat
    {
        get => JsonConvert.SerializeObject(Collect());
        set
        {
            var data = JsonConvert.DeserializeObject<SettingData>(value ?? string.Empty);
            if (data == null) return;
            Apply(data);
            Save();
            onLanguageUpdated?.Invoke();
        }
    }

    private void Awake()
    {
        instance = this;
        LoadSettings();
        var dispatcher = Singleton<EventDispatcher>.Instance;
        dispatcher.AddListener<ToggleGameSettingEvent>(HandleOnToggleSetting);
        dispatcher.AddListener<ChangeLanguageEvent>(HandleOnChangeLanguage);
    }

    private void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
            settingsLoaded = false;
        }
        var dispatcher = FindObjectOfType<EventDispatcher>();
        if (dispatcher == null) return;
        dispatcher.RemoveListener<ToggleGameSettingEvent>(HandleOnToggleSetting);
        dispatcher.RemoveListener<ChangeLanguageEvent>(HandleOnChangeLanguage);
    }

    public static string GetString(string key)
    {
        if (key == null) return string.Empty;
        if (instance == null && !settingsLoaded) LoadSettings();
        if (localization == null) LoadLocalization();
        if (!localization.TryGetValue(key, out var texts)) return key;
        var index = (int) currentLanguage;
        if (index < texts.Length && !string.IsNullOrEmpty(texts[index])) return texts[index];
        return string.IsNullOrEmpty(texts[0]) ? key : texts[0];
    }

    public static void ButtonClicked()
    {
        if (isSoundOn && instance != null && instance.buttonClickSound != null)
            instance.buttonClickSound.Play();
    }

    public void UpdateLastTime(long time)
    {
        lastTimeBackup = time;
        Save();
    }

    public long LastTimeBackup() => lastTimeBackup;

    private static void LoadSettings()
    {
        var json = PlayerPrefs.GetString(SettingKey, string.Empty);
        Apply(string.IsNullOrEmpty(json) ? new SettingData() : JsonConvert.DeserializeObject<SettingData>(json) ?? new SettingData());
        settingsLoaded = true;
    }

    private static void LoadLocalization()
    {
        localization = new Dictionary<string, string[]>();
        var grid = CSVReader.SplitCsvGrid(LocalizationPath, true);
        int languages = Enum.GetValues(typeof(Language)).Length;
        for (int row = 1; row < grid.GetLength(1); row++)
        {
            var key = grid[0, row];
            if (string.IsNullOrEmpty(key)) continue;
            var texts = new string[languages];
            for (int i = 0; i < languages && i + 1 < grid.GetLength(0); i++)
                texts[i] = grid[i + 1, row]?.Replace("\\n", "\n");
            localization[key] = texts;
        }
    }

    private void HandleOnToggleSetting(ToggleGameSettingEvent e)
    {
        switch (e.settingID)
        {
            case ToggleSettingID.Sound: isSoundOn = !isSoundOn; break;
            case ToggleSettingID.Music: isMusicOn = !isMusicOn; break;
            case ToggleSettingID.Vibration: isVibrateOn = !isVibrateOn; break;
            case ToggleSettingID.Notification: isNotificationOn = !isNotificationOn; break;
            case ToggleSettingID.BattleLostAlert: isStopOnBattleLost = !isStopOnBattleLost; break;
            case ToggleSettingID.InventoryFullAlert: isStopOnInventoryFull = !isStopOnInventoryFull; break;
            case ToggleSettingID.AutoPickReward: isAutoPickReward = !isAutoPickReward; break;
        }
        Save();
    }

    private void HandleOnChangeLanguage(ChangeLanguageEvent e)
    {
        currentLanguage = e.language;
        isSelectedLanguage = true;
        Save();
        onLanguageUpdated?.Invoke();
    }

    private static SettingData Collect() => new SettingData
    {
        isSoundOn = isSoundOn, isMusicOn = isMusicOn, isVibrateOn = isVibrateOn, isNotificationOn = isNotificationOn,
        isStopOnBattleLost = isStopOnBattleLost, isStopOnInventoryFull = isStopOnInventoryFull,
        isAutoPickReward = isAutoPickReward, currentLanguage = currentLanguage,
        isSelectedLanguage = isSelectedLanguage, lastTimeBackup = lastTimeBackup
    };

    private static void Apply(SettingData d)
    {
        isSoundOn = d.isSoundOn;
        isMusicOn = d.isMusicOn;
        isVibrateOn = d.isVibrateOn;
        isNotificationOn = d.isNotificationOn;
        isStopOnBattleLost = d.isStopOnBattleLost;
        isStopOnInventoryFull = d.isStopOnInventoryFull;
        isAutoPickReward = d.isAutoPickReward;
        currentLanguage = d.currentLanguage;
        isSelectedLanguage = d.isSelectedLanguage;
        lastTimeBackup = d.lastTimeBackup;
    }

    private static void Save()
    {
        PlayerPrefs.SetString(SettingKey, JsonConvert.SerializeObject(Collect()));
        PlayerPrefs.Save();
    }
}

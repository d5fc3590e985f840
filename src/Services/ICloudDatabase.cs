/*
 * Defines the contract for cloud backup, profile edits and world boss scores. Every method returns
 * void; results come back through the Action properties, as a key and value on restore or profile
 * update, and as a bool with the player list for world boss ranks.
 */
using System;
using System.Collections.Generic;

namespace Services
{
    public interface ICloudDatabase
    {
        void InitDatabase();
        Action<string, object> OnDataRestoredAction { get; set; }
        Action<string, object> OnProfileUpdatedAction { get; set; }
        Action<bool, List<PlayerInfo>> OnWorldBossRankLoaded { get; set; }
        void LoadUserProfile();
        void UpdateAvatarID(int avaID);
        void UpdateUserName(string name);
        void BackUpUserData(CloudData userData);
        void MarkTheLastBackupTime(long currentServerTime);
        void RestoreData();
        void LoadLastTimeServerBackup(long currentServerTime);
        void LoadTopWorldBossScore();
        void PushWorldBossScore(long score);
        void StopListeningToDB();
    }
}

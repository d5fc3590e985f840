using System.Collections.Generic;
using Common.Utilities;
using Firebase.Database;
using GameEvent;
using GameEvent.Events;
using PlayerData;
using Xunit;

namespace Tests.Services
{
    public class J03_CloudSave : ServicesTest
    {
        readonly List<string> events = new List<string>();

        public J03_CloudSave()
        {
            var dispatcher = Singleton<EventDispatcher>.Instance;
            dispatcher.AddListener<CloudDataBackupEvent>(e => events.Add("Backup " + e.isSuccess));
            dispatcher.AddListener<AskIfRestoreExistingData>(e => events.Add("AskRestore"));
            dispatcher.AddListener<CloudDataRestoredEvent>(e => events.Add("Restored " + e.isSucceed));
        }

        static PlayerManager Player => Singleton<PlayerManager>.Instance;

        static Dictionary<string, object> UserNode(string uid)
        {
            Dictionary<string, object> node = null;
            FirebaseDatabase.DefaultInstance.RootReference.Child("users").Child(uid).GetValueAsync()
                .ContinueWith(t => node = t.Result.Value as Dictionary<string, object>);
            Settle(1);
            return node;
        }

        [Fact]
        public void BackupThenRestoreAfterANewLogin()
        {
            var auth = Auth;
            var cloud = Game.CloudDataManager;
            Home.Home.SignInWithGoogle();
            Settle();
            var uid = auth.FirebaseUserID;

            // The managers that the backup reads have run for a while, as in a game session.
            _ = Singleton<Tower.Logic.TowerManager>.Instance;
            _ = Singleton<DradaNo.IAPEvent.Logics.IAPEventManager>.Instance;
            _ = Singleton<DradaNo.ColleciIteamEvent.CollectItemEventManager>.Instance;
            Settle(1);
            Player.SetResourceValue(PlayerResourceType.Gold, 1234);
            cloud.BackupData();
            Settle(10);
            Assert.Contains("Backup True", events);
            var saved = UserNode(uid);
            foreach (var key in new[] { "jsonMainQuestData", "jsonRewardData", "jsonTutorialData", "jsonGameSettingData", "jsonBossData", "jsonCreepData",
                         "jsonInventoryData", "jsonHeroData", "jsonMapData", "jsonPlayerResourceData", "towerData", "iapEvent", "collectItemEvent" })
                Assert.IsType<string>(saved[key]);
            Assert.Equal(true, saved["isAuthenticatedWithGoogle"]);

            auth.SignOut();
            Settle();
            Player.SetResourceValue(PlayerResourceType.Gold, 5);

            auth.LoginWithGoogle();
            Settle();
            Assert.Contains("AskRestore", events);
            auth.SelectionRestoreExistingData(true);
            Settle(10);
            Assert.Contains("Restored True", events);
            Assert.Equal(1234, Player.GetValue(PlayerResourceType.Gold));
        }
    }
}

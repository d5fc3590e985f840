using System;
using System.Collections.Generic;
using Common.Utilities;
using Database;
using Firebase.Database;
using GameEvent.Events.Popup;
using Hero.Data;
using Hero.Manager;
using UniRx;
using UnityEngine;

namespace Tests.Modes
{
    // After the Home boot: a player signed in with Google with Axe in a team, arena rivals in this
    // season's bronze table, the cloud database and the messages the game pops up.
    public static class ModesScene
    {
        public static readonly string Season = DateTime.UtcNow.ToString("yyyyMM");

        public static (string uid, List<string> messages) SignIn(TeamId team)
        {
            var auth = GameSingleton.Instance.AuthenticationManager;
            auth.LoginWithGoogle();
            Settle();
            Singleton<HeroManager>.Instance.AddHero(HeroId.Axe);
            Singleton<DatabaseManager>.Instance.HeroDatabaseManager.SetHeroToBossTeam(team, HeroId.Axe);
            var messages = new List<string>();
            MessageBroker.Default.Receive<OpenMessagePopupEvent>().Subscribe(e => messages.Add(e.MessageContent));
            return (auth.FirebaseUserID, messages);
        }

        public static void AddRival(string uid)
        {
            var team = new List<object> { new Dictionary<string, object> { { "id", (long) HeroId.Drow }, { "star", 2L }, { "level", 5L } } };
            Node($"users/{uid}/pvp").SetValueAsync(new Dictionary<string, object>
            {
                { "season", Season }, { "tier", "bronze" }, { "table", "1" }, { "point", 0L }, { "name", "Rival" }, { "team", team }
            });
            Node($"pvp/{Season}/bronze/1/{uid}").SetValueAsync(new Dictionary<string, object>
            {
                { "point", 0L }, { "playerName", "Rival" }, { "rank", 1L }, { "avatarId", 0L }
            });
            Settle();
        }

        public static DatabaseReference Node(string path)
        {
            var node = FirebaseDatabase.DefaultInstance.RootReference;
            foreach (var part in path.Split('/')) node = node.Child(part);
            return node;
        }

        public static object Cloud(string path)
        {
            object value = null;
            Node(path).GetValueAsync().ContinueWith(t => value = t.Result.Value);
            Settle(1);
            return value;
        }

        public static void Settle(int frames = 10) => SceneBuilder.Frames(frames);

        // A screen as its scene holds it: unset object fields get child objects; setup runs before it wakes.
        public static T Screen<T>(string name, Action<T> setup = null) where T : Component =>
            SceneBuilder.Build(name, setup);

        public static GameObject Prefab<T>(string name) where T : Component => SceneBuilder.Prefab(typeof(T), name);

        public static T Field<T>(object owner, string name) => SceneBuilder.Field<T>(owner, name);
    }
}

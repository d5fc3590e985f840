// Stand-in for Google Play Games (GooglePlayGames, GooglePlayGames.BasicApi): a sign-in stand-in for the local account; its id token names that account.
using System;
using ServiceStandIns;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public sealed class PlayGamesPlatform : ISocialPlatform
    {
        static readonly PerDevice<PlayGamesPlatform> device = new PerDevice<PlayGamesPlatform>(_ => new PlayGamesPlatform());
        public static PlayGamesPlatform Instance => device.Get();

        readonly LocalUser user;
        PlayGamesPlatform() { user = new LocalUser(this); }
        string idToken;
        internal BasicApi.PlayGamesClientConfiguration Configuration { get; private set; }

        public static void InitializeInstance(BasicApi.PlayGamesClientConfiguration configuration) => Instance.Configuration = configuration;

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public ILocalUser localUser => user;

        public void Authenticate(ILocalUser localUser, Action<bool> callback)
        {
            idToken = Configuration != null && Configuration.RequestIdToken ? $"google.com|{Device.Account}|{Device.NewId()}" : null;
            user.Complete(callback);
        }

        public bool IsAuthenticated() => user.authenticated;

        public string GetIdToken() => IsAuthenticated() ? idToken : null;

        public void SignOut()
        {
            user.authenticated = false;
            idToken = null;
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public sealed class PlayGamesClientConfiguration
    {
        internal bool RequestIdToken { get; private set; }

        public sealed class Builder
        {
            bool requestIdToken;
            public Builder RequestIdToken() { requestIdToken = true; return this; }
            public PlayGamesClientConfiguration Build() => new PlayGamesClientConfiguration { RequestIdToken = requestIdToken };
        }
    }
}

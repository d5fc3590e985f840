// Stand-in for UnityEngine.Social and UnityEngine.SocialPlatforms (Unity engine): a sign-in stand-in for the local account (setting GAME_LOCAL_ACCOUNT).
using System;
using ServiceStandIns;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        static ISocialPlatform active;
        static readonly PerDevice<LocalPlatform> local = new PerDevice<LocalPlatform>(_ => new LocalPlatform());

        public static ISocialPlatform Active
        {
            get => active ?? local.Get();
            set => active = value;
        }

        public static ILocalUser localUser => Active.localUser;
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void Authenticate(ILocalUser user, Action<bool> callback);
    }

    /// <summary>The local account as a signed-in player; Authenticate answers at the next frame.</summary>
    internal sealed class LocalUser : ILocalUser
    {
        readonly ISocialPlatform platform;
        public LocalUser(ISocialPlatform platform) { this.platform = platform; }
        public bool authenticated { get; set; }

        public void Authenticate(Action<bool> callback) => platform.Authenticate(this, callback);

        internal void Complete(Action<bool> callback)
        {
            authenticated = true;
            NextFrame.Post(() => callback?.Invoke(true));
        }
    }

    internal sealed class LocalPlatform : ISocialPlatform
    {
        public LocalPlatform() { localUser = new LocalUser(this); }
        public ILocalUser localUser { get; }
        public void Authenticate(ILocalUser user, Action<bool> callback) => ((LocalUser)user).Complete(callback);
    }
}

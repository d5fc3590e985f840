using System.Collections.Generic;
using System.Linq;
using Common.Utilities;
using GameEvent;
using Services;
using Xunit;

namespace Tests.Services
{
    [Collection("Engine")]
    public class J02_SignIn : System.IDisposable
    {
        readonly ServicesScene scene = new ServicesScene();
        readonly List<string> events = new List<string>();

        public J02_SignIn()
        {
            var dispatcher = Singleton<EventDispatcher>.Instance;
            dispatcher.AddListener<CancelLoginEvent>(e => events.Add("CancelLogin"));
            dispatcher.AddListener<PreSignOutEvent>(e => events.Add("PreSignOut"));
            dispatcher.AddListener<ReInitDataEvent>(e => events.Add("ReInitData"));
            scene.Auth.onAuthStateChange += () => events.Add("AuthStateChange");
        }

        public void Dispose() => scene.Dispose();

        [Fact]
        public void GuestThenGoogleSignInThenSignOut()
        {
            var auth = scene.Auth;
            Assert.False(auth.IsSignedIn);

            auth.LoginAnonymous();
            ServicesScene.Settle();
            Assert.True(auth.IsSignedIn);
            Assert.True(auth.IsSignInAnonymous);
            Assert.False(auth.IsAuthenticated);
            Assert.Contains("AuthStateChange", events);
            var guestId = auth.FirebaseUserID;

            events.Clear();
            auth.LoginWithGoogle();
            ServicesScene.Settle();
            Assert.True(auth.IsAuthenticatedWithGoogle);
            Assert.False(auth.IsAuthenticatedWithFacebook);
            Assert.True(auth.IsNewLogin);
            Assert.NotEqual(guestId, auth.FirebaseUserID);
            Assert.Equal("Player", auth.UserDisplayName);
            Assert.Contains("CancelLogin", events);
            Assert.Contains("AuthStateChange", events);

            var googleId = auth.FirebaseUserID;
            events.Clear();
            auth.SignOut();
            ServicesScene.Settle();
            Assert.False(auth.IsSignedIn);
            Assert.Equal(new[] { "PreSignOut", "AuthStateChange", "ReInitData" }, events.Take(3));
            Assert.Equal("", auth.UsedUserID);

            // The same Google account signs in to the same user; Facebook gives the account's own user.
            auth.LoginWithGoogle();
            ServicesScene.Settle();
            Assert.Equal(googleId, auth.FirebaseUserID);
            auth.SignOut();
            ServicesScene.Settle();
            auth.LoginWithFacebook();
            ServicesScene.Settle();
            Assert.True(auth.IsAuthenticatedWithFacebook);
            Assert.True(auth.IsSignedInFacebook());
            Assert.NotEqual(googleId, auth.FirebaseUserID);
        }
    }
}

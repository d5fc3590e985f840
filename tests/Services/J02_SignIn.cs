using System.Collections.Generic;
using System.Linq;
using Common.Utilities;
using GameEvent;
using Services;
using Xunit;

namespace Tests.Services
{
    public class J02_SignIn : ServicesTest
    {
        readonly List<string> events = new List<string>();

        public J02_SignIn()
        {
            var dispatcher = Singleton<EventDispatcher>.Instance;
            dispatcher.AddListener<CancelLoginEvent>(e => events.Add("CancelLogin"));
            dispatcher.AddListener<PreSignOutEvent>(e => events.Add("PreSignOut"));
            dispatcher.AddListener<ReInitDataEvent>(e => events.Add("ReInitData"));
            Auth.onAuthStateChange += () => events.Add("AuthStateChange");
        }

        [Fact]
        public void GuestThenGoogleSignInThenSignOut()
        {
            Assert.False(Auth.IsSignedIn);
            Assert.True(Home.NonAuthenticatedButtons.activeSelf);

            Home.Home.ClosePanelGoogleLinkingRecommend();
            Settle();
            Assert.True(Auth.IsSignedIn);
            Assert.True(Auth.IsSignInAnonymous);
            Assert.False(Auth.IsAuthenticated);
            Assert.Contains("AuthStateChange", events);
            var guestId = Auth.FirebaseUserID;

            events.Clear();
            Home.Home.SignInWithGoogle();
            Settle();
            Assert.True(Auth.IsAuthenticatedWithGoogle);
            Assert.False(Auth.IsAuthenticatedWithFacebook);
            Assert.True(Auth.IsNewLogin);
            Assert.NotEqual(guestId, Auth.FirebaseUserID);
            Assert.Equal("Player", Auth.UserDisplayName);
            Assert.Contains("CancelLogin", events);
            Assert.True(Home.AuthenticatedButtons.activeSelf);

            events.Clear();
            Auth.SignOut();
            Settle();
            Assert.False(Auth.IsSignedIn);
            Assert.Equal(new[] { "PreSignOut", "AuthStateChange", "ReInitData" }, events.Take(3));
            Assert.Equal("", Auth.UsedUserID);
            Assert.True(Home.NonAuthenticatedButtons.activeSelf);

            Home.Home.SignInWithFacebook();
            Settle();
            Assert.True(Auth.IsAuthenticatedWithFacebook);
            Assert.True(Auth.IsSignedInFacebook());
        }
    }
}

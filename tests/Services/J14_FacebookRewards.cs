using System;
using Assets.Scripts.Platforms.Publish.Facebook;
using Common.Utilities;
using GameConfigs;
using GameEvent.Events;
using PlayerData;
using Services;
using UnityEngine;
using Xunit;

namespace Tests.Services
{
    public class J14_FacebookRewards : ServicesTest
    {
        readonly GameObject popup;
        readonly FacebookManager facebook;

        public J14_FacebookRewards()
        {
            popup = new GameObject("Facebook popup");
            popup.SetActive(false);
            popup.AddComponent<AndroidFbFunction>();
            facebook = popup.AddComponent<FacebookManager>();
            EngineHost.Set(facebook, "contentShareURL", "https://share.example/game");
            EngineHost.Set(facebook, "pictureURL", "https://share.example/game.png");
            EngineHost.Set(facebook, "fanpageURL", "https://facebook.example/page");
            EngineHost.Set(facebook, "pageId", "page");
            popup.SetActive(true);
            Environment.SetEnvironmentVariable("GAME_LOCAL_FRIENDS", "friend1,friend2");
            facebook.Login();
            Settle();
        }

        public override void Dispose()
        {
            Environment.SetEnvironmentVariable("GAME_LOCAL_FRIENDS", null);
            base.Dispose();
        }

        static PlayerManager Player => Singleton<PlayerManager>.Instance;
        static int Gold => Player.GetValue(PlayerResourceType.Gold);
        static int Gem => Player.GetValue(PlayerResourceType.Gem);

        [Fact]
        public void ShareLikeAndInviteArePaidOnce()
        {
            var config = Singleton<GameConfigManager>.Instance.GetValue();
            int gold = Gold, gem = Gem;

            facebook.Share();
            Settle();
            facebook.Share();
            Settle();
            Assert.Equal(gold + config.SharePost, Gold);
            Assert.Equal(1, Player.GetValue(PlayerResourceType.FBShareRewardClaim));

            facebook.OpenFanpage();
            EngineHost.Pause(true);
            EngineHost.Pause(false);
            Settle();
            EngineHost.Pause(true);
            EngineHost.Pause(false);
            Settle();
            Assert.Equal(gold + config.SharePost + config.LikePage, Gold);
            Assert.Equal(1, Player.GetValue(PlayerResourceType.FBLikePage));

            facebook.InviteFriend();
            Settle();
            facebook.InviteFriend();
            Settle();
            Assert.Equal(gem + 2, Gem);
            Assert.Equal(2, Player.GetValue(PlayerResourceType.FBInviteRewardClaim));
        }

        [Fact]
        public void ReopenedPopupPaysANewInviteOnce()
        {
            int gem = Gem;
            popup.SetActive(false);
            popup.SetActive(true);
            facebook.InviteFriend();
            Settle();
            Assert.Equal(gem + 2, Gem);
        }
    }
}

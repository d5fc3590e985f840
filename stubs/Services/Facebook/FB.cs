// Stand-in for the Facebook SDK (Facebook.Unity): a sign-in stand-in for the local account (setting GAME_LOCAL_ACCOUNT); share and invite answer done, an invite going to the friends in GAME_LOCAL_FRIENDS.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using ServiceStandIns;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod { GET }
    public enum ShareDialogMode { AUTOMATIC }

    public sealed class AccessToken
    {
        static readonly PerDevice<Holder> device = new PerDevice<Holder>(_ => new Holder());
        sealed class Holder { public AccessToken Token; }

        public static AccessToken CurrentAccessToken
        {
            get => device.Get().Token;
            internal set => device.Get().Token = value;
        }

        public string TokenString { get; internal set; }
        internal List<string> Permissions = new List<string>();
    }

    public static class FB
    {
        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn => AccessToken.CurrentAccessToken != null;

        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
        {
            IsInitialized = true;
            if (onInitComplete != null) NextFrame.Post(() => onInitComplete());
        }

        public static void ActivateApp() { }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null) => LogIn(permissions, callback);

        public static void LogInWithPublishPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null) => LogIn(permissions, callback);

        static void LogIn(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            var token = AccessToken.CurrentAccessToken ?? new AccessToken
            {
                TokenString = $"facebook.com|{Device.Account}|{Device.NewId()}"
            };
            token.Permissions = token.Permissions.Union(permissions ?? Enumerable.Empty<string>()).ToList();
            AccessToken.CurrentAccessToken = token;
            Answer(callback, new Result(new { access_token = token.TokenString }));
        }

        public static void LogOut() => AccessToken.CurrentAccessToken = null;

        /// <summary>The Graph API of the local account: it likes no page; "me/permissions" lists what the log-in granted.</summary>
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
        {
            var token = AccessToken.CurrentAccessToken;
            Result result;
            if (token == null) result = new Result(new { error = new { message = "An active access token must be used to query information about the current user." } }) { Error = "not logged in" };
            else if (query.StartsWith("me/permissions")) result = new Result(new { data = token.Permissions.Select(p => new { permission = p, status = "granted" }) });
            else result = new Result(new { data = new object[0] });
            Answer(callback, result);
        }

        public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null, IEnumerable<string> excludeIds = null,
            int? maxRecipients = null, string data = "", string title = "", FacebookDelegate<IAppRequestResult> callback = null)
        {
            var friends = (to ?? Device.Friends).Except(excludeIds ?? Enumerable.Empty<string>()).ToList();
            var result = !IsLoggedIn || friends.Count == 0
                ? new Result(new { cancelled = true }) { Cancelled = true }
                : new Result(new { request = Device.NewId(), to = string.Join(",", friends) });
            Answer(callback, result);
        }

        public static void ShareLink(Uri contentURL = null, string contentTitle = "", string contentDescription = "", Uri photoURL = null, FacebookDelegate<IShareResult> callback = null)
        {
            var postId = Device.NewId();
            Answer(callback, IsLoggedIn ? new Result(new { postId }) { PostId = postId } : new Result(new { cancelled = true }) { Cancelled = true });
        }

        static void Answer<T>(FacebookDelegate<T> callback, Result result) where T : IResult
        {
            if (callback != null) NextFrame.Post(() => callback((T)(IResult)result));
        }

        public static class Mobile
        {
            public static ShareDialogMode ShareDialogMode { get; set; }
        }

        sealed class Result : ILoginResult, IGraphResult, IAppRequestResult, IShareResult, IAppInviteResult
        {
            public Result(object raw)
            {
                RawResult = JsonConvert.SerializeObject(raw);
                ResultDictionary = JsonConvert.DeserializeObject<Dictionary<string, object>>(RawResult);
            }

            public string Error { get; set; }
            public IDictionary<string, object> ResultDictionary { get; }
            public string RawResult { get; }
            public bool Cancelled { get; set; }
            public string PostId { get; set; }
        }
    }

    public interface IResult
    {
        string Error { get; }
        IDictionary<string, object> ResultDictionary { get; }
        string RawResult { get; }
        bool Cancelled { get; }
    }

    public interface ILoginResult : IResult { }
    public interface IGraphResult : IResult { }
    public interface IAppRequestResult : IResult { }
    public interface IShareResult : IResult { string PostId { get; } }
    public interface IAppInviteResult : IResult { }
}

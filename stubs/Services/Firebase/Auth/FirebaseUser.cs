// Stand-in for Firebase.Auth.FirebaseUser and IUserInfo (Firebase SDK): a local user and the providers linked to it.
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace Firebase.Auth
{
    public interface IUserInfo
    {
        string ProviderId { get; }
    }

    [JsonObject(MemberSerialization.OptIn)]
    public sealed class FirebaseUser
    {
        sealed class ProviderInfo : IUserInfo
        {
            public string ProviderId { get; set; }
            public string UserId { get; set; }
        }

        [JsonProperty] List<ProviderInfo> providers = new List<ProviderInfo>();
        internal FirebaseAuth Auth;

        [JsonProperty] public string UserId { get; internal set; }
        [JsonProperty] public string DisplayName { get; internal set; } = "";
        public IEnumerable<IUserInfo> ProviderData => providers.ToList();

        public FirebaseTask<string> TokenAsync(bool forceRefresh) => FirebaseTask.FromResult("firebase|" + UserId);

        public FirebaseTask<FirebaseUser> LinkWithCredentialAsync(Credential credential) => Auth.Link(this, credential);

        internal bool Has(Credential c) => providers.Any(p => p.ProviderId == c.ProviderId && p.UserId == c.AccountId);

        internal void AddProvider(Credential c)
        {
            if (Has(c)) return;
            providers.Add(new ProviderInfo { ProviderId = c.ProviderId, UserId = c.AccountId });
            if (string.IsNullOrEmpty(DisplayName)) DisplayName = c.AccountName;
        }

        public override string ToString() => $"{DisplayName} ({UserId})";
    }
}

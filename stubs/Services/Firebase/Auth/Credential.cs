// Stand-in for Firebase.Auth.Credential, GoogleAuthProvider and FacebookAuthProvider (Firebase SDK): a credential names the provider account that issued its token.
namespace Firebase.Auth
{
    public sealed class Credential
    {
        internal string ProviderId, AccountId, AccountName;
        internal bool IsValid => AccountId != null;

        /// <summary>Reads a token issued by the Google Play Games or Facebook stand-in ("provider|account|nonce").</summary>
        internal Credential(string providerId, string token)
        {
            ProviderId = providerId;
            var parts = (token ?? "").Split('|');
            if (parts.Length == 3 && parts[0] == providerId && parts[1].Length > 0)
            {
                AccountName = parts[1];
                AccountId = providerId + ":" + parts[1];
            }
        }
    }

    public static class GoogleAuthProvider
    {
        public static Credential GetCredential(string idToken, string accessToken) => new Credential("google.com", idToken);
    }

    public static class FacebookAuthProvider
    {
        public static Credential GetCredential(string accessToken) => new Credential("facebook.com", accessToken);
    }
}

namespace BestHTTP.Authentication
{
    /// <summary>
    /// Supported authenticationtypes.
    /// </summary>
    public enum AuthenticationTypes { Unknown, Basic, Digest }
}

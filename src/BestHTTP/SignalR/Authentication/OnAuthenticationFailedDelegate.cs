namespace BestHTTP.SignalR.Authentication
{
    /// <summary>
    /// Authentication failed callback delegate.
    /// </summary>
    public delegate void OnAuthenticationFailedDelegate(IAuthenticationProvider provider, string reason);
}

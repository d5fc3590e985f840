namespace BestHTTP.SignalR.Authentication
{
    /// <summary>
    /// Authentication successful callback delegate.
    /// </summary>
    public delegate void OnAuthenticationSuccededDelegate(IAuthenticationProvider provider);
}

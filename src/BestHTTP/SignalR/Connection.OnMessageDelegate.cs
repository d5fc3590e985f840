namespace BestHTTP.SignalR
{
    /// <summary>
    /// Called if a non-hub message arrives from the server.
    /// </summary>
    public delegate void OnNonHubMessageDelegate(Connection connection, object data);
}

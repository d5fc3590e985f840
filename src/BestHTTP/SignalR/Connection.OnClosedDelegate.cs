namespace BestHTTP.SignalR
{
    /// <summary>
    /// Called when the plugin disconnected from the server.
    /// </summary>
    public delegate void OnClosedDelegate(Connection connection);
}

namespace BestHTTP.SignalR
{
    /// <summary>
    /// Called when connection succesfully established with the server.
    /// </summary>
    public delegate void OnConnectedDelegate(Connection connection);
}

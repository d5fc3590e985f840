namespace BestHTTP.SignalR
{
    /// <summary>
    /// Called when an error occured during connection.
    /// </summary>
    public delegate void OnErrorDelegate(Connection connection, string error);
}

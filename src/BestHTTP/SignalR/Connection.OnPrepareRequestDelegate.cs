namespace BestHTTP.SignalR
{
    /// <summary>
    /// Event to allow customization of a request. For example modify headers or timeout values.
    /// </summary>
    public delegate void OnPrepareRequestDelegate(Connection connection, HTTPRequest req, RequestTypes type);
}

namespace BestHTTP.SignalR.Hubs
{
    /// <summary>
    /// Called when the server calls a method on the hub.
    /// </summary>
    public delegate void OnMethodCallDelegate(Hub hub, string method, params object[] args);
}

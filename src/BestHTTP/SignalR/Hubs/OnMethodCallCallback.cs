using BestHTTP.SignalR.Messages;

namespace BestHTTP.SignalR.Hubs
{
    /// <summary>
    /// Generic event handler to capture events sent via the generic on(name, callback) method.
    /// </summary>
    public delegate void OnMethodCallCallbackDelegate(Hub hub, MethodCallMessage methodCall);
}

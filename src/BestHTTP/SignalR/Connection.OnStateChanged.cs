namespace BestHTTP.SignalR
{
    /// <summary>
    /// Called when the connection changes it state.
    /// </summary>
    public delegate void OnStateChanged(Connection connection, ConnectionStates oldState, ConnectionStates newState);
}

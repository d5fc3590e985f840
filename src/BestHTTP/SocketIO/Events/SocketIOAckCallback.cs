namespace BestHTTP.SocketIO.Events
{
    /// <summary>
    /// Callback for Acknowledgement packets.
    /// </summary>
    public delegate void SocketIOAckCallback(Socket socket, Packet packet, params object[] args);
}

/*
 * Socket.IO event handler taking the socket, packet and any arguments.
 */
namespace BestHTTP.SocketIO.Events
{
    public delegate void SocketIOCallback(Socket socket, Packet packet, params object[] args);
}

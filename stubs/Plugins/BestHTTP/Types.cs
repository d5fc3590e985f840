// Stand-in for the BestHTTP types that the vendored fragments in src/BestHTTP name (nothing calls into them).
namespace BestHTTP
{
    public class HTTPRequest { }
    public class HTTPResponse { }
    public class ConnectionBase { }
}

namespace BestHTTP.ServerSentEvents
{
    public class EventSource { }
    public class Message { }
}

namespace BestHTTP.SignalR
{
    public class Connection { }
}

namespace BestHTTP.SignalR.Authentication
{
    public interface IAuthenticationProvider { }
}

namespace BestHTTP.SignalR.Hubs
{
    public class Hub { }
}

namespace BestHTTP.SignalR.Messages
{
    public struct ClientMessage { }
    public class MethodCallMessage { }
    public class FailureMessage { }
    public class ProgressMessage { }
    public class ResultMessage { }
}

namespace BestHTTP.SignalR.Transports
{
    public class TransportBase { }
    public enum TransportStates { }
}

namespace BestHTTP.SocketIO
{
    public class Socket { }
    public class Packet { }
}

namespace BestHTTP.WebSocket
{
    public class WebSocket { }
    public class WebSocketResponse { }
}

namespace BestHTTP.WebSocket.Frames
{
    public class WebSocketFrame { }
    public class WebSocketFrameReader { }
}

using BestHTTP.WebSocket.Frames;
using System;

namespace BestHTTP.WebSocket
{
    /// <summary>
    /// Called when the web socket succesfully connected to the server and the HTTP Upgrade handshake process is succesfully finished.
    /// </summary>
    public delegate void OnWebSocketOpenDelegate(WebSocket webSocket);

    /// <summary>
    /// Called when the server sent a "text" message via the websocket.
    /// </summary>
    public delegate void OnWebSocketMessageDelegate(WebSocket webSocket, string message);

    /// <summary>
    /// Called when the server sent a "binary" message via the websocket.
    /// </summary>
    public delegate void OnWebSocketBinaryDelegate(WebSocket webSocket, byte[] data);

    /// <summary>
    /// Called when a protocol level error occured during the handshake,or due bad framing of the received data, or the connection to the server just simply broke.
    /// </summary>
    public delegate void OnWebSocketErrorDelegate(WebSocket webSocket, Exception ex);

    /// <summary>
    /// Called when a protocol level error occured during the handshake,or due bad framing of the received data, or the connection to the server just simply broke.
    /// </summary>
    public delegate void OnWebSocketErrorDescriptionDelegate(WebSocket webSocket, string reason);

    /// <summary>
    /// Called when the websocket is closed, either by the server or by the client by calling the Close function. When receiving a Closed event, it is guaranteed that the client already send a Closing frame and the TCP Stream is closed. No more data can be send or receive via the websocket.
    /// </summary>
    public delegate void OnWebSocketClosedDelegate(WebSocket webSocket, ushort code, string message);

    /// <summary>
    /// If a frame times out while receiving or sending fragment(s) of a frame OnIncompleteFrame callback is called.
    /// </summary>
    public delegate void OnWebSocketIncompleteFrameDelegate(WebSocket webSocket, WebSocketFrameReader frame);
}

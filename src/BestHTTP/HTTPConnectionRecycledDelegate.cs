/*
 * Assembly-internal callback type that takes the recycled ConnectionBase.
 */
namespace BestHTTP
{
    internal delegate void HTTPConnectionRecycledDelegate(ConnectionBase conn);
}

/*
 * HTTP verbs stored in one byte, Get 0 through Patch 5.
 */
namespace BestHTTP
{
    public enum HTTPMethods : byte { Get = 0, Head, Post, Put, Delete, Patch }
}

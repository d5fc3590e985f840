using System;

namespace BestHTTP
{
    /// <summary>
    /// Callback to customize, or totally prevent a redirection.
    /// </summary>
    public delegate bool OnBeforeRedirectionDelegate( HTTPRequest originalRequest, HTTPResponse response, Uri redirectUri );
}

namespace BestHTTP
{
    /// <summary>
    /// Callback delegate to notify about the end of a request.
    /// </summary>
    public  delegate void OnRequestFinishedDelegate(HTTPRequest originalRequest, HTTPResponse response);
}

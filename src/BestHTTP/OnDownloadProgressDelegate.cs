namespace BestHTTP
{
    /// <summary>
    /// Callback delegate to track download progress.
    /// </summary>
    public delegate void OnDownloadProgressDelegate(HTTPRequest originalRequest, int downloaded, int downloadLength);
}

namespace BestHTTP
{
    /// <summary>
    /// Callback delegate to track upload progress.
    /// </summary>
    public delegate void OnUploadProgressDelegate(HTTPRequest originalRequest, long uploaded, long uploadLength);
}

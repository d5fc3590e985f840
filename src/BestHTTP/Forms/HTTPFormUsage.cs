namespace BestHTTP.Forms
{
    /// <summary>
    /// Which encoding to use when sending fields.
    /// </summary>
    public enum HTTPFormUsage
    {
        /// <summary>
        /// The plugin will automatically decide which encoding to use. If the form contains any file then it will use Multipart, if not then UrlEncoded.
        /// </summary>
        Automatic,

        /// <summary>
        /// Fields are sent in the request's body like "param1=value1&param2=value2"
        /// </summary>
        UrlEncoded,

        /// <summary>
        /// Uses FormUsage.Multipart with a random long boundary.
        /// </summary>
        Multipart,

        /// <summary>
        /// Uses the MultipartForm class that is compatibile with Unity's WWWForms.
        /// </summary>
        Unity,
    }
}

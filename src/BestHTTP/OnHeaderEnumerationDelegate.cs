using System.Collections.Generic;

namespace BestHTTP
{
    /// <summary>
    /// Callback delegate for ForEachHeader.
    /// </summary>
    public delegate void OnHeaderEnumerationDelegate(string header, List<string> values);
}

/*
 * Converts objects to JSON text and back into string-keyed dictionaries; DecodeMessage signals
 * malformed JSON with null, so callers must check for it.
 */
using System.Collections.Generic;

namespace BestHTTP.SignalR.JsonEncoders
{
    public interface IJsonEncoder
    {
        string Encode(object obj);

        /// <summary>
        /// If everything is OK then it returns a Dictionary<string, object>. If somethings wrong (json data is malformed for example) it must return null!
        /// </summary>
        IDictionary<string, object> DecodeMessage(string json);
    }
}

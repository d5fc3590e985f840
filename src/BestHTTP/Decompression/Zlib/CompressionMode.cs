/*
 * Compress is zero, so an unset mode defaults to compressing.
 */
namespace BestHTTP.Decompression.Zlib
{
    /// <summary>
    /// Whether a stream compresses or decompresses.
    /// </summary>
    public enum CompressionMode
    {
        Compress,
        Decompress
    }
}

/*
 * Default is zero; Filtered and HuffmanOnly follow as 1 and 2.
 */
namespace BestHTTP.Decompression.Zlib
{
    /// <summary>
    /// The strategy used by the compressor.
    /// </summary>
    public enum CompressionStrategy
    {
        Default,
        Filtered,
        HuffmanOnly
    }
}

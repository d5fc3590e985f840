/*
 * Internal stream format names with explicit values; no member equals zero.
 */
namespace BestHTTP.Decompression.Zlib
{
    enum ZlibStreamFlavor 
    {
        ZLIB = 1950,
        DEFLATE = 1951,
        GZIP = 1952
    }
}

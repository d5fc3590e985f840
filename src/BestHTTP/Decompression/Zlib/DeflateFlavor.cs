/*
 * No access modifier is given, so the enum is internal; Store is zero and the default.
 */
namespace BestHTTP.Decompression.Zlib
{
    enum DeflateFlavor 
    {
        /// <summary>Store only.</summary>
        Store,

        /// <summary>Fast compression at the expense of compression ratio.</summary>
        Fast,

        /// <summary>Slow compression with a good compression ratio.</summary>
        Slow
    }
}

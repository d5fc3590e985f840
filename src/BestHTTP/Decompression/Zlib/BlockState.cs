/*
 * Compression progress states, internal to the assembly, so only code inside the library can name
 * them.
 */
namespace BestHTTP.Decompression.Zlib
{
    /// <summary>
    /// Declaration order gives NeedMore 0 through FinishDone 3, so a default field reads NeedMore.
    /// </summary>
    internal enum BlockState
    {
        /// <summary>
        /// NeedMore means we are still compressing.
        /// </summary>
        NeedMore,

        /// <summary>
        /// BlockDone means FLUSH_PARTIAL or FLUSH_SYNC.
        /// </summary>
        BlockDone,

        /// <summary>
        /// FinishStarted means we're finished, and the stream should not be reused without "resetting".
        /// </summary>
        FinishStarted,

        /// <summary>
        /// We're finished, and the stream should not be reused without "resetting".
        /// </summary>
        FinishDone
    }
}

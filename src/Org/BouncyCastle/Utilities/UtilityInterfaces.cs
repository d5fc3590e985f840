/*
 * Declares snapshot and restore of state for memoable objects, and encoders that write encoded or
 * decoded bytes to a stream and return an int count.
 */
namespace Org.BouncyCastle.Utilities
{
    public interface IMemoable
    {
        IMemoable Copy();

        void Reset(IMemoable other);
    }
}

namespace Org.BouncyCastle.Utilities.Encoders
{
    public interface IEncoder
    {
        int Encode(byte[] data, int off, int length, System.IO.Stream outStream);

        int Decode(byte[] data, int off, int length, System.IO.Stream outStream);

        int DecodeString(string data, System.IO.Stream outStream);
    }
}

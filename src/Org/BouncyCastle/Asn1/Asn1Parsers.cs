/*
 * Declares streaming parsers for ASN.1 structures, each able to build a full Asn1Object through
 * ToAsn1Object. Sequence, set and application-specific parsers yield elements one at a time,
 * tagged parsers give their tag number and inner parser, and octet strings are read as a stream.
 */
namespace Org.BouncyCastle.Asn1
{
    public interface Asn1OctetStringParser : IAsn1Convertible
    {
        System.IO.Stream GetOctetStream();
    }

    public interface Asn1SequenceParser : IAsn1Convertible
    {
        IAsn1Convertible ReadObject();
    }

    public interface Asn1SetParser : IAsn1Convertible
    {
        IAsn1Convertible ReadObject();
    }

    public interface Asn1TaggedObjectParser : IAsn1Convertible
    {
        int TagNo { get; }

        IAsn1Convertible GetObjectParser(int tag, bool isExplicit);
    }

    public interface IAsn1ApplicationSpecificParser : IAsn1Convertible
    {
        IAsn1Convertible ReadObject();
    }

    public interface IAsn1Convertible
    {
        Asn1Object ToAsn1Object();
    }

    public interface IAsn1String
    {
        string GetString();
    }
}

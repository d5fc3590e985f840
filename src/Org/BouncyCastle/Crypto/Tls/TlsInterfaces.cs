/*
 * Declares the pluggable parts of a TLS handshake and record layer: certificate checks, client
 * credentials, cipher and compression factories, and session state. Credential kinds all extend
 * TlsCredentials, which exposes the certificate, and each adds the private-key step it performs:
 * key agreement, decrypting the pre-master secret or signing a certificate hash.
 */
namespace Org.BouncyCastle.Crypto.Tls
{
    public interface ICertificateVerifyer
    {
        bool IsValid(System.Uri targetUri, Org.BouncyCastle.Asn1.X509.X509CertificateStructure[] certs);
    }

    public interface IClientCredentialsProvider
    {
        TlsCredentials GetClientCredentials(TlsContext context, CertificateRequest certificateRequest);
    }

    public interface TlsAgreementCredentials : TlsCredentials
    {
        byte[] GenerateAgreement(AsymmetricKeyParameter peerPublicKey);
    }

    /// <summary>
    /// NotifyServerCertificate receives the server chain before GetClientCredentials is asked for
    /// credentials that match the server's certificate request.
    /// </summary>
    public interface TlsAuthentication
    {
        void NotifyServerCertificate(Certificate serverCertificate);

        TlsCredentials GetClientCredentials(TlsContext context, CertificateRequest certificateRequest);
    }

    public interface TlsCipherFactory
    {
        TlsCipher CreateCipher(TlsContext context, int encryptionAlgorithm, int macAlgorithm);
    }

    public interface TlsCompression
    {
        /// <summary>
        /// Both wrap the given stream and return the wrapping one.
        /// </summary>
        System.IO.Stream Compress(System.IO.Stream output);

        System.IO.Stream Decompress(System.IO.Stream output);
    }

    public interface TlsCredentials
    {
        Certificate Certificate { get; }
    }

    public interface TlsEncryptionCredentials : TlsCredentials
    {
        byte[] DecryptPreMasterSecret(byte[] encryptedPreMasterSecret);
    }

    public interface TlsSession
    {
        SessionParameters ExportSessionParameters();

        byte[] SessionID { get; }

        void Invalidate();

        bool IsResumable { get; }
    }

    public interface TlsSignerCredentials : TlsCredentials
    {
        byte[] GenerateCertificateSignature(byte[] hash);

        SignatureAndHashAlgorithm SignatureAndHashAlgorithm { get; }
    }
}

/*
 * Declares contracts for key-pair generation, key agreement, DSA-style signing, message-recovering
 * signers, GCM field arithmetic and signature nonce calculation; each is set up through Init
 * before its working calls.
 */
namespace Org.BouncyCastle.Crypto
{
    public interface IAsymmetricCipherKeyPairGenerator
    {
        void Init(KeyGenerationParameters parameters);

        AsymmetricCipherKeyPair GenerateKeyPair();
    }

    public interface IBasicAgreement
    {
        void Init(ICipherParameters parameters);

        int GetFieldSize();

        Org.BouncyCastle.Math.BigInteger CalculateAgreement(ICipherParameters pubKey);
    }

    public interface IDsa
    {
        string AlgorithmName { get; }

        /// <summary>
        /// forSigning selects the mode: true sets up GenerateSignature, which returns the two
        /// signature parts r and s, and false sets up VerifySignature, which takes those parts
        /// back.
        /// </summary>
        void Init(bool forSigning, ICipherParameters parameters);

        Org.BouncyCastle.Math.BigInteger[] GenerateSignature(byte[] message);

        bool VerifySignature(byte[] message, Org.BouncyCastle.Math.BigInteger r, Org.BouncyCastle.Math.BigInteger s);
    }

    public interface ISignerWithRecovery : ISigner
    {
        bool HasFullMessage();

        byte[] GetRecoveredMessage();

        void UpdateWithRecoveredMessage(byte[] signature);
    }
}

namespace Org.BouncyCastle.Crypto.Modes.Gcm
{
    public interface IGcmExponentiator
    {
        void Init(byte[] x);

        void ExponentiateX(long pow, byte[] output);
    }

    public interface IGcmMultiplier
    {
        void Init(byte[] H);

        void MultiplyH(byte[] x);
    }
}

namespace Org.BouncyCastle.Crypto.Signers
{
    /// <summary>
    /// IsDeterministic tells which Init to use: the random overload draws k from the SecureRandom,
    /// while the overload taking the private value d and the message derives k from them.
    /// </summary>
    public interface IDsaKCalculator
    {
        bool IsDeterministic { get; }

        void Init(Org.BouncyCastle.Math.BigInteger n, Org.BouncyCastle.Security.SecureRandom random);

        void Init(Org.BouncyCastle.Math.BigInteger n, Org.BouncyCastle.Math.BigInteger d, byte[] message);

        Org.BouncyCastle.Math.BigInteger NextK();
    }
}

/*
 * Declares elliptic-curve helpers for mapping points and multiplying them by scalars,
 * endomorphisms that speed up that multiplication, and descriptions of finite fields and their
 * extensions.
 */
namespace Org.BouncyCastle.Math.EC
{
    public interface ECPointMap
    {
        ECPoint Map(ECPoint p);
    }
}

namespace Org.BouncyCastle.Math.EC.Endo
{
    public interface ECEndomorphism
    {
        ECPointMap PointMap { get; }

        bool HasEfficientPointMap { get; }
    }

    public interface GlvEndomorphism : ECEndomorphism
    {
        /// <summary>
        /// Splits scalar k into smaller parts so that k times a point can be computed from those
        /// parts and the endomorphism's point map.
        /// </summary>
        BigInteger[] DecomposeScalar(BigInteger k);
    }
}

namespace Org.BouncyCastle.Math.EC.Multiplier
{
    public interface ECMultiplier
    {
        ECPoint Multiply(ECPoint p, BigInteger k);
    }
}

namespace Org.BouncyCastle.Math.Field
{
    public interface IExtensionField : IFiniteField
    {
        IFiniteField Subfield { get; }

        int Degree { get; }
    }

    public interface IFiniteField
    {
        BigInteger Characteristic { get; }

        int Dimension { get; }
    }

    public interface IPolynomial
    {
        int Degree { get; }

        int[] GetExponentsPresent();
    }

    public interface IPolynomialExtensionField : IExtensionField, IFiniteField
    {
        IPolynomial MinimalPolynomial { get; }
    }
}

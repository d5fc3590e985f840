// Stand-in for Unity IAP's receipt validation (UnityEngine.Purchasing.Security): a receipt is valid only if the store stand-in issued it; the tangle classes hold no key.
using System;
using Newtonsoft.Json.Linq;

namespace UnityEngine.Purchasing.Security
{
    public interface IPurchaseReceipt { }

    public class IAPSecurityException : Exception
    {
        public IAPSecurityException(string message) : base(message) { }
    }

    public sealed class CrossPlatformValidator
    {
        public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId) { }

        sealed class Receipt : IPurchaseReceipt { }

        public IPurchaseReceipt[] Validate(string unityIAPReceipt)
        {
            JObject receipt;
            try { receipt = JObject.Parse(unityIAPReceipt ?? ""); }
            catch (Exception) { throw new IAPSecurityException("Receipt is not valid JSON"); }
            var transaction = (string)receipt["TransactionID"];
            if (transaction == null || !StandInStore.IssuedTransactions.Contains(transaction)) throw new IAPSecurityException("Receipt was not issued by the store");
            return new IPurchaseReceipt[] { new Receipt() };
        }
    }

    public static class GooglePlayTangle
    {
        public static byte[] Data() => new byte[0];
    }

    public static class AppleTangle
    {
        public static byte[] Data() => new byte[0];
    }
}

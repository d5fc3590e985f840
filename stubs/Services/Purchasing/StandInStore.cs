// Stand-in for the app store behind Unity IAP (UnityEngine.Purchasing): it lists the products asked for, each at a price; every purchase answers unpaid unless a test sets Paid.
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using ServiceStandIns;

namespace UnityEngine.Purchasing
{
    public sealed class StandInStore : IStoreController, IExtensionProvider, IAppleExtensions
    {
        /// <summary>Test-only switch: when true a purchase is paid. Only code under tests/ sets it.</summary>
        public static bool Paid { get; set; }

        internal static readonly HashSet<string> IssuedTransactions = new HashSet<string>();

        readonly IStoreListener listener;

        StandInStore(IStoreListener listener, List<Product> products)
        {
            this.listener = listener;
            this.products = new ProductCollection(products);
        }

        public ProductCollection products { get; }

        internal static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var list = builder.Products.Select(p => new Product
            {
                definition = new ProductDefinition { id = p.id, storeSpecificId = p.id, type = p.type },
                metadata = new ProductMetadata { localizedPrice = 0.99m, localizedPriceString = "$0.99", isoCurrencyCode = "USD", localizedTitle = p.id, localizedDescription = p.id },
                availableToPurchase = true
            }).ToList();
            var store = new StandInStore(listener, list);
            NextFrame.Post(() => listener.OnInitialized(store, store));
        }

        public void InitiatePurchase(Product product)
        {
            if (!Paid)
            {
                NextFrame.Post(() => listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined));
                return;
            }
            var transaction = Device.NewId();
            IssuedTransactions.Add(transaction);
            product.receipt = JsonConvert.SerializeObject(new { Store = "StandInStore", TransactionID = transaction, Payload = product.definition.id });
            NextFrame.Post(() => listener.ProcessPurchase(new PurchaseEventArgs(product)));
        }

        public T GetExtension<T>() where T : IStoreExtension => (T)(object)this;

        public void RestoreTransactions(System.Action<bool> callback) => NextFrame.Post(() => callback(true));
    }
}

// Stand-in for Unity Purchasing's UnityPurchasing: starts the store and hands the listener its controller.
using System;

namespace UnityEngine.Purchasing
{
    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            Store store = new Store(listener);
            foreach (ProductDefinition d in builder.products)
            {
                store.products.list.Add(new Product
                {
                    definition = d,
                    availableToPurchase = true,
                    metadata = new ProductMetadata { localizedPriceString = StandardPurchasingModule.PriceOf(d.id) },
                });
            }
            // OnInitialized runs before Initialize returns here; Unity calls it later.
            listener.OnInitialized(store, store);
        }

        class Store : IStoreController, IExtensionProvider, IAppleExtensions
        {
            readonly IStoreListener listener;
            readonly ProductCollection collection = new ProductCollection();
            int transactions;

            public Store(IStoreListener listener)
            {
                this.listener = listener;
            }

            public ProductCollection products
            {
                get { return collection; }
            }

            public void InitiatePurchase(Product product)
            {
                if (!StandardPurchasingModule.TakePayment())
                {
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                    return;
                }
                transactions++;
                product.receipt = "{\"Store\":\"stand-in\",\"TransactionID\":\"" + transactions + "\",\"ProductId\":\"" + product.definition.id + "\"}";
                // The returned result is ignored here, so Pending acts as Complete; Unity delivers
                // a pending purchase again until it is confirmed.
                listener.ProcessPurchase(new PurchaseEventArgs(product));
            }

            public T GetExtension<T>() where T : class
            {
                return this as T;
            }

            // Nothing was bought on this device before, so there is nothing to restore.
            public void RestoreTransactions(Action<bool> callback)
            {
                callback(true);
            }
        }
    }
}

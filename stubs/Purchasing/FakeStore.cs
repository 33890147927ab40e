// Stand-in for Unity IAP: UnityPurchasing and the store behind it. There is no shop here: every purchase is unpaid unless a test has paid for it.
using System.Collections.Generic;
using Newtonsoft.Json;

namespace UnityEngine.Purchasing
{
	public static class UnityPurchasing
	{
		/// <summary>Answers at once: OnInitialized with the builder's products, or OnInitializeFailed when it has none.</summary>
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			if (builder.products.Count == 0)
			{
				listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
				return;
			}
			var store = new FakeStore(listener, builder.products);
			listener.OnInitialized(store, store);
		}
	}

	public class FakeStore : IStoreController, IExtensionProvider
	{
		static readonly HashSet<string> paidProducts = new HashSet<string>();
		static readonly Dictionary<string, string> paidTokens = new Dictionary<string, string>();
		static int transactions;

		readonly IStoreListener listener;

		public ProductCollection products { get; } = new ProductCollection();

		/// <summary>
		/// Stand-in only: pays for the next purchase of this product, which then reaches the listener's
		/// ProcessPurchase with a receipt instead of ending in OnPurchaseFailed.
		/// </summary>
		public static void SetPaid(string productId)
		{
			paidProducts.Add(productId);
		}

		/// <summary>Stand-in only, for the game server: whether this token belongs to a paid purchase of this product.</summary>
		public static bool IsPaid(string productId, string purchaseToken)
		{
			string paidProduct;
			return purchaseToken != null && paidTokens.TryGetValue(purchaseToken, out paidProduct) && paidProduct == productId;
		}

		/// <summary>The catalogue gives no prices, so every product is priced 0 in no currency ("XXX") and titled by its id.</summary>
		internal FakeStore(IStoreListener listener, List<ProductDefinition> definitions)
		{
			this.listener = listener;
			foreach (var definition in definitions)
			{
				products.Add(new Product(definition, new ProductMetadata("0", definition.id, string.Empty, "XXX", 0m)));
			}
		}

		/// <summary>Answers at once.</summary>
		public void InitiatePurchase(Product product)
		{
			string id = product.definition.id;
			if (!paidProducts.Remove(id))
			{
				Debug.Log($"[Store] {id}: not paid");
				listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
				return;
			}

			transactions++;
			string token = "paid-token:" + id + ":" + transactions;
			paidTokens[token] = id;
			product.transactionID = "transaction:" + transactions;
			product.receipt = JsonConvert.SerializeObject(new Dictionary<string, string> {
				{ "Store", "GooglePlay" },
				{ "TransactionID", product.transactionID },
				{ "Payload", token }
			});
			Debug.Log($"[Store] {id}: paid, {product.transactionID}");
			listener.ProcessPurchase(new PurchaseEventArgs(product));
		}

		public void ConfirmPendingPurchase(Product product)
		{
		}
	}
}

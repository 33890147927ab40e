/*
 * Loads product definitions from the backend's purchase list as a coroutine, sorts them, groups
 * them into category lists and lookup maps by id prefix, then registers them with Unity IAP. Two
 * state fields drive the flow: initState tracks store initialization and state tracks the purchase
 * in flight. Purchases that the store replays while initialization is in progress count as
 * restores: they are tracked in restoring, and init is reported only after the backend has
 * answered for all of them. A new purchase is checked against its receipt locally and then sent to
 * the backend. Consumables are confirmed with the store only after the backend succeeds, and the
 * ok and failure callbacks run at most once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;
using Warship.Models.Data.Market;

namespace DrataVia
{
	public class Purchaser : BaseObj, IStoreListener
	{
		/// <summary>
		/// None of these prefixes begins another, so a product id lands in at most one category;
		/// ids matching none stay only in products and mapProducts.
		/// </summary>
		const string IdStrSilver = "silver_";
		const string IdStrGold = "gold_";
		const string IdStrGungem = "gungem_";
		const string IdStrShip = "ship_";
		const string IdStrChest = "chest_";
		const string IdStrPremium = "premium_";
		const string IdStrCorsair = "corsair_";
		const string IdStrOffer = "offer_";

		/// <summary>
		/// Only Unknown is accepted by Init, which moves to InProgress and then to Ok or Failed
		/// with no way back, so initialization can run once per instance.
		/// </summary>
		public enum InitStates
		{
			Unknown,
			InProgress,
			Failed,
			Ok,
		}

		/// <summary>
		/// Buy accepts Unknown, Restored, Failed and Ok; Started and Sent mark a purchase in
		/// flight, and Restoring marks store-replayed purchases found during initialization.
		/// </summary>
		public enum PurchaseStates
		{
			Unknown,
			Restoring,
			Restored,
			Started,
			Sent,
			Failed,
			Ok,
		}

		private InitStates initState;
		private PurchaseStates state;

		private IStoreController controller;
		private IExtensionProvider extensions;

		/// <summary>
		/// Kept in ascending item.Sort order after Init; the category lists share that order
		/// because they are filled by walking this list.
		/// </summary>
		private List<ProductData> products = new List<ProductData>();

		private List<ProductData> silvers = new List<ProductData>();
		private List<ProductData> golds = new List<ProductData>();
		private List<ProductData> gungems = new List<ProductData>();
		private List<ProductData> ships = new List<ProductData>();
		private List<ProductData> chests = new List<ProductData>();
		private List<ProductData> corsairs = new List<ProductData>();
		private List<ProductData> premiums = new List<ProductData>();
		private List<ProductData> offers = new List<ProductData>();

		public List<ProductData> Products
		{
			get
			{
				return products;
			}
		}

		public List<ProductData> Silvers
		{
			get
			{
				return silvers;
			}
		}

		public List<ProductData> Golds
		{
			get
			{
				return golds;
			}
		}

		public List<ProductData> Gungems
		{
			get
			{
				return gungems;
			}
		}

		public List<ProductData> Ships
		{
			get
			{
				return ships;
			}
		}

		public List<ProductData> Chests
		{
			get
			{
				return chests;
			}
		}

		public List<ProductData> Corsairs
		{
			get
			{
				return corsairs;
			}
		}

		public List<ProductData> Premiums
		{
			get
			{
				return premiums;
			}
		}

		public List<ProductData> Offers
		{
			get
			{
				return offers;
			}
		}

		private Dictionary<string, ProductData> mapProducts = new Dictionary<string, ProductData>();

		private Dictionary<string, ProductData> mapSilvers = new Dictionary<string, ProductData>();
		private Dictionary<string, ProductData> mapGolds = new Dictionary<string, ProductData>();
		private Dictionary<string, ProductData> mapGungems = new Dictionary<string, ProductData>();
		private Dictionary<string, ProductData> mapChests = new Dictionary<string, ProductData>();
		private Dictionary<string, ProductData> mapCorsairs = new Dictionary<string, ProductData>();
		private Dictionary<string, ProductData> mapPremiums = new Dictionary<string, ProductData>();
		private Dictionary<string, ProductData> mapOffers = new Dictionary<string, ProductData>();

		private Dictionary<string, ProductData> mapShips = new Dictionary<string, ProductData>();
		/// <summary>
		/// Keyed by GetShipId() of each product whose id starts with the ship prefix, so two ship
		/// products with the same ship id would throw in Init.
		/// </summary>
		private Dictionary<int, ProductData> mapProdShips = new Dictionary<int, ProductData>();

		/// <summary>
		/// All lookups return null for unknown ids instead of throwing, and stay empty until Init
		/// has reached the step that fills their map.
		/// </summary>
		public ProductData GetData(string id)
		{
			ProductData data;
			if (!mapProducts.TryGetValue(id, out data))
			{
				return null;
			}
			return data;
		}

		public ProductData GetSilver(string id)
		{
			ProductData data;
			if (!mapSilvers.TryGetValue(id, out data))
			{
				return null;
			}
			return data;
		}

		public ProductData GetGold(string id)
		{
			ProductData data;
			if (!mapGolds.TryGetValue(id, out data))
			{
				return null;
			}
			return data;
		}

		public ProductData GetGungem(string id)
		{
			ProductData data;
			if (!mapGungems.TryGetValue(id, out data))
			{
				return null;
			}
			return data;
		}

		public ProductData GetChest(string id)
		{
			ProductData data;
			if (!mapChests.TryGetValue(id, out data))
			{
				return null;
			}
			return data;
		}

		public ProductData GetCorsair(string id)
		{
			ProductData data;
			if (!mapCorsairs.TryGetValue(id, out data))
			{
				return null;
			}
			return data;
		}

		public ProductData GetPremium(string id)
		{
			ProductData data;
			if (!mapPremiums.TryGetValue(id, out data))
			{
				return null;
			}
			return data;
		}

		public ProductData GetOffer(string id)
		{
			ProductData data;
			if (!mapOffers.TryGetValue(id, out data))
			{
				return null;
			}
			return data;
		}

		public ProductData GetShip(string id)
		{
			ProductData data;
			if (!mapShips.TryGetValue(id, out data))
			{
				return null;
			}
			return data;
		}

		public ProductData GetProductByShip(int id)
		{
			ProductData data;
			if (!mapProdShips.TryGetValue(id, out data))
			{
				return null;
			}
			return data;
		}

		public bool InitOk
		{
			get
			{
				return initState == InitStates.Ok;
			}
		}

		public bool InitNotOk
		{
			get
			{
				return !InitOk;
			}
		}

		private bool ReadyForInit
		{
			get
			{
				return initState == InitStates.Unknown;
			}
		}

		private bool NotReadyForInit
		{
			get
			{
				return !ReadyForInit;
			}
		}

		private bool InitInProgress
		{
			get
			{
				return initState == InitStates.InProgress;
			}
		}

		private bool StartedPurchase
		{
			get
			{
				return state == PurchaseStates.Started;
			}
		}

		private bool NotStartedPurchase
		{
			get
			{
				return !StartedPurchase;
			}
		}

		private bool IsSentPurchase
		{
			get
			{
				return state == PurchaseStates.Sent;
			}
		}

		private bool NotSentPurchase
		{
			get
			{
				return !IsSentPurchase;
			}
		}

		/// <summary>
		/// Restoring is excluded, so Buy is refused while restored purchases still await the
		/// backend.
		/// </summary>
		private bool ReadyForPurchase
		{
			get
			{
				return state == PurchaseStates.Unknown || state == PurchaseStates.Restored || state == PurchaseStates.Failed || state == PurchaseStates.Ok;
			}
		}

		private bool NotReadyForPurchase
		{
			get
			{
				return !ReadyForPurchase;
			}
		}

		private bool IsRestoring
		{
			get
			{
				return state == PurchaseStates.Restoring;
			}
		}

		private bool NotRestoring
		{
			get
			{
				return !IsRestoring;
			}
		}

		private void SetInitOk()
		{
			initState = InitStates.Ok;
			CallInitOk();
		}

		private void SetInitFailure()
		{
			initState = InitStates.Failed;
			CallInitFailure();
		}

		/// <summary>
		/// The callback is copied and the fields cleared before it runs, so it fires at most once.
		/// </summary>
		private void CallInitFailure()
		{
			Action a = initFailureCallback;
			ClearInit();
			if (a != null)
			{
				a();
			}
		}

		private void CallInitOk()
		{
			Action a = initOkCallback;
			ClearInit();
			if (a != null)
			{
				a();
			}
		}

		private void SetPurchaseOk()
		{
			state = PurchaseStates.Ok;
			CallPurchaseOk();
		}

		private void SetPurchaseFailure()
		{
			state = PurchaseStates.Failed;
			CallPurchaseFailure();
		}

		/// <summary>
		/// Clearing before invoking lets a callback start a new Buy without its freshly stored
		/// callbacks being wiped afterwards.
		/// </summary>
		private void CallPurchaseOk()
		{
			Action a = purchaseOkCallback;
			ClearPurchase();
			if (a != null)
			{
				a();
			}
		}

		private void CallPurchaseFailure()
		{
			Action a = purchaseFailureCallback;
			ClearPurchase();
			if (a != null)
			{
				a();
			}
		}

		private void ClearInit()
		{
			initOkCallback = null;
			initFailureCallback = null;
		}

		/// <summary>
		/// Also hides the wait indicator that Buy showed, so each purchase that ends through
		/// SetPurchaseOk or SetPurchaseFailure removes it.
		/// </summary>
		private void ClearPurchase()
		{
			purchase = null;
			purchaseOkCallback = null;
			purchaseFailureCallback = null;
			App.UI.HideWait();
		}

		/// <summary>
		/// The product passed to the last accepted Buy; null when no purchase is in flight.
		/// </summary>
		private ProductData purchase;
		private Action initOkCallback;
		private Action initFailureCallback;
		private Action purchaseOkCallback;
		private Action purchaseFailureCallback;
		/// <summary>
		/// Only used to log elapsed seconds since Init started.
		/// </summary>
		private float initStartTS;

		/// <summary>
		/// Throws if initState is not Unknown; it also throws inside the coroutine on an
		/// unsupported product type, a duplicate id, an empty list or fewer than two offers, which
		/// leaves initState at InProgress with no callback run.
		/// </summary>
		public IEnumerator Init(Action ok, Action failure)
		{
			if (NotReadyForInit)
			{
				throw new Exception($"Purchaser: Init() \"{initState}\"");
			}

			initStartTS = Time.realtimeSinceStartup;
			initState = InitStates.InProgress;
			initOkCallback = ok;
			initFailureCallback = failure;

			foreach (var item in App.Backend.Purchases)
			{
				// Yielding once per item spreads the work over frames; nothing happens unless the
				// caller runs this as a coroutine.
				yield return null;

				ProductData product = new ProductData(item.Value);
				switch (product.type)
				{
					case ProductType.Consumable:
					case ProductType.NonConsumable:
						break;
					default:
						throw new NotSupportedException($"Unsupported Product Type \"{product.type}\" for Product \"{product.id}\"");
				}

				if (mapProducts.ContainsKey(product.id))
				{
					throw new Exception($"Duplicate Purchaser Product Id \"{product.id}\"");
				}
				else
				{
					products.Add(product);
					mapProducts.Add(product.id, product);
				}
			}

			if (products.Count == 0)
			{
				throw new Exception($"Purchaser Products is Empty");
			}

			yield return null;

			// Ascending by item.Sort; List.Sort is not stable, so products with equal Sort values
			// may end up in any order.
			products.Sort((ProductData l, ProductData r) => {
				return l.item.Sort.CompareTo(r.item.Sort);
			});

			yield return null;

			for (int i = 0; i < products.Count; ++i)
			{
				ProductData product = products[i];

				if (product.id.StartsWith(IdStrSilver))
				{
					silvers.Add(product);
					mapSilvers.Add(product.id, product);
				}
				if (product.id.StartsWith(IdStrGold))
				{
					golds.Add(product);
					mapGolds.Add(product.id, product);
				}
				if (product.id.StartsWith(IdStrGungem))
				{
					gungems.Add(product);
					mapGungems.Add(product.id, product);
				}
				if (product.id.StartsWith(IdStrChest))
				{
					chests.Add(product);
					mapChests.Add(product.id, product);
				}
				if (product.id.StartsWith(IdStrCorsair))
				{
					corsairs.Add(product);
					mapCorsairs.Add(product.id, product);
				}
				if (product.id.StartsWith(IdStrPremium))
				{
					premiums.Add(product);
					mapPremiums.Add(product.id, product);
				}
				if (product.id.StartsWith(IdStrOffer))
				{
					offers.Add(product);
					mapOffers.Add(product.id, product);
				}
				if (product.id.StartsWith(IdStrShip))
				{
					ships.Add(product);
					mapShips.Add(product.id, product);
					mapProdShips.Add(product.GetShipId(), product);
				}

				yield return null;
			}

			// offers[0] and offers[1] are the first two offer products in Sort order, and they
			// take the Offer1 and Offer2 date windows from Settings.
			if (offers.Count < 2)
			{
				throw new Exception("Offer Products Not Found");
			}

			offers[0].SetDateTimes(Settings.Inst.Offer1Starts.DateTimeUTC, Settings.Inst.Offer1Ends.DateTimeUTC);
			offers[1].SetDateTimes(Settings.Inst.Offer2Starts.DateTimeUTC, Settings.Inst.Offer2Ends.DateTimeUTC);

			yield return null;

			var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

			foreach (var product in mapProducts)
			{
				builder.AddProduct(product.Value.id, product.Value.type);

				yield return null;
			}

			Debug.LogFormat($"Purchaser: Init()");

			// The result arrives asynchronously through OnInitialized or OnInitializeFailed, and
			// the store may call ProcessPurchase for unfinished transactions while initState is
			// still InProgress.
			UnityPurchasing.Initialize(this, builder);

			yield return null;
		}

		public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
		{
			Debug.Log($"Purchaser: Init Ok");

			this.controller = controller;
			this.extensions = extensions;

			// Binds each local product to the store product with the same id; the first one whose
			// store-specific id differs fails init immediately, leaving later products unbound.
			for (int i = 0; i < products.Count; ++i)
			{
				ProductData local = products[i];

				Product storeProd = controller.products.WithID(local.id);
				if(storeProd.definition.id != storeProd.definition.storeSpecificId)
				{
					Debug.LogWarningFormat($"Purchaser: Product \"{local.id}\" Has Different Store Specific Id \"{storeProd.definition.storeSpecificId}\"");
					SetInitFailure();
					return;
				}

				local.prod = storeProd;
			}

			Debug.LogWarningFormat($"Purchaser: OnInitialized(): OK {Time.realtimeSinceStartup - initStartTS}");
			Debug.LogWarningFormat($"Purchaser: OnInitialized(): Waiting Restore");

			// The 3 second wait gives the store time to replay unfinished purchases through
			// ProcessPurchase before init is reported.
			WaitRestore(3.0f);
		}

		private void WaitRestore(float time)
		{
			Boot.WaitTime(time, OnWaitRestore);
		}

		private void OnWaitRestore()
		{
			Debug.LogWarningFormat($"Purchaser: OnWaitRestore(): {Time.realtimeSinceStartup - initStartTS}");

			// While replayed purchases still await backend replies it re-checks every second; for
			// example, two replays answered at 3.5 s are seen at the 4 s check. When none remain,
			// state becomes Restored; if nothing was replayed, state stays Unknown.
			if (IsRestoring)
			{
				if (restoring.Count > 0)
				{
					Debug.LogWarningFormat($"Purchaser: OnInitialized(): Waiting more...");
					WaitRestore(1.0f);
					return;
				}
				else
				{
					state = PurchaseStates.Restored;
				}
			}

			SetInitOk();
		}

		public void OnInitializeFailed(InitializationFailureReason error)
		{
			Debug.LogFormat($"Purchaser: Init Failed \"{error}\"");

			App.Analytics?.DebugEvent("PurchaserInitError", error.ToString());
			App.Analytics?.ForceSend();

			SetInitFailure();
		}

		/// <summary>
		/// Calls failure and returns when init is not Ok or a purchase or restore is underway;
		/// data.id is read in the log messages, so data must be non-null. On success it stores the
		/// callbacks, shows the wait indicator and starts the store purchase.
		/// </summary>
		public void Buy(ProductData data, Action ok, Action failure = null)
		{
			if (InitNotOk)
			{
				Debug.LogWarningFormat($"Purchaser: Buy(): Init Not Ok \"{data.id}\"");
				failure?.Invoke();
				return;
			}
			if (NotReadyForPurchase)
			{
				Debug.LogErrorFormat($"Purchaser: Buy(): Not Ready for Purchase: state \"{state}\" product \"{data.id}\"");
				failure?.Invoke();
				return;
			}

			purchase = data;
			purchaseOkCallback = ok;
			purchaseFailureCallback = failure;

			state = PurchaseStates.Started;

			App.UI.ShowWait();

			Debug.LogFormat($"Purchaser: Initiate Purchase \"{purchase.id}\"");

			controller.InitiatePurchase(data.prod);
		}

		/// <summary>
		/// Any store-side failure ends the current purchase and runs its failure callback.
		/// </summary>
		public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
		{
			Debug.LogWarningFormat($"Purchaser: Purchase \"{product.definition.storeSpecificId}\" Failed \"{failureReason}\"");

			SetPurchaseFailure();
		}

		/// <summary>
		/// Product ids replayed during init; each backend reply removes one matching entry, and
		/// OnWaitRestore waits until the list is empty.
		/// </summary>
		private List<string> restoring = new List<string>();

		/// <summary>
		/// Has three paths: during init the product is recorded as a restore and state becomes
		/// Restoring; with no purchase started it returns Pending and leaves the transaction open;
		/// otherwise the id of the product passed to Buy is used as purchaseId instead of the
		/// store's id.
		/// </summary>
		public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
		{
			string productId = args.purchasedProduct.definition.id;

			string purchaseId = productId;

			if (InitInProgress)
			{
				Debug.LogWarningFormat($"Restoring {Time.realtimeSinceStartup - initStartTS} \"{productId}\"");

				restoring.Add(productId);
				state = PurchaseStates.Restoring;
			}
			else if (NotStartedPurchase)
			{
				Debug.LogWarningFormat($"Purchaser: ProcessPurchase(): \"{productId}\" Not Started Purchase State \"{state}\"");

				return PurchaseProcessingResult.Pending;
			}
			else
			{
				purchaseId = purchase.id;
			}

			Debug.LogWarningFormat($"Purchaser: ProcessPurchase(): \"{productId}\" State \"{state}\"");

			string purchaseToken = string.Empty;

			bool purchaseValidated = true;

			// Validate throws on a receipt it rejects; that is caught below and treated as a
			// failed validation.
			var validator = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(), Application.identifier);

			try
			{
				Debug.LogFormat($"Purchaser: Validating Receipt...");

				var result = validator.Validate(args.purchasedProduct.receipt);

				Debug.LogFormat($"Purchaser: Receipt is valid. Checking product ids...");

				// Reset after Validate succeeds, so only a receipt whose productID equals
				// purchaseId and is a GooglePlayReceipt passes, and its purchaseToken is what
				// reaches the backend.
				purchaseValidated = false;
				bool foundReceipt = false;

				for (int i = 0; i < result.Length; ++i)
				{
					var receipt = result[i];

					if (receipt.productID != purchaseId)
					{
						continue;
					}

					foundReceipt = true;

					purchaseValidated = receipt is GooglePlayReceipt;
					if (purchaseValidated)
					{
						purchaseToken = ((GooglePlayReceipt)receipt).purchaseToken;
					}
					else
					{
						Debug.LogWarningFormat($"Purchaser: Validation Failed: Found Receipt Is Not GooglePlayReceipt");
					}

					break;
				}

				if (!purchaseValidated && !foundReceipt)
				{
					Debug.LogWarningFormat($"Purchaser: Validation Failed: Receipt \"{purchaseId}\" Not Found");
				}
			}
			catch (Exception ex)
			{
				Debug.LogWarningFormat("Purchaser: Receipt Invalid: {0}", ex);
				purchaseValidated = false;
			}

			if (!purchaseValidated)
			{
				SetPurchaseFailure();

				// Complete tells the store the transaction is finished, so a receipt that fails
				// validation is not replayed again.
				return PurchaseProcessingResult.Complete;
			}

			// During restore state stays Restoring; otherwise Sent marks that the backend reply is
			// awaited.
			if (NotRestoring)
			{
				state = PurchaseStates.Sent;
			}

			Debug.LogFormat($"Purchaser: Sending To Backend \"{purchaseId}\"");
			App.Backend.Purchase(purchaseId, purchaseToken, OnBackendPurchaseOk, OnBackendPurchaseFailure);

			// Pending keeps the transaction open until OnBackendPurchaseOk confirms it with
			// ConfirmPendingPurchase.
			return PurchaseProcessingResult.Pending;
		}

		/// <summary>
		/// During restore it removes one matching entry from restoring; in Sent it requires
		/// productId to equal purchase.id; in any other state it only logs and returns, leaving the
		/// transaction pending.
		/// </summary>
		private void OnBackendPurchaseOk(string productId)
		{
			Debug.LogFormat($"Purchaser: OnBackendPurchaseOk(): \"{productId}\"");

			if (IsRestoring)
			{
				int index = restoring.IndexOf(productId);
				if (index < 0)
				{
					Debug.LogErrorFormat($"Purchaser: OnBackendPurchaseOk(): Restoring Product Not Found \"{productId}\"");
				}
				else
				{
					restoring.RemoveAt(index);
				}
			}
			else if (IsSentPurchase)
			{
				if (productId != purchase.id)
				{
					Debug.LogErrorFormat($"Purchaser: OnBackendPurchaseOk(): Invalid Product \"{productId}\", expected \"{purchase.id}\"");
					SetPurchaseFailure();
					return;
				}
			}
			else
			{
				Debug.LogErrorFormat($"Purchaser: OnBackendPurchaseOk(): \"{productId}\": Unsupported State: \"{state}\"");
				return;
			}

			Debug.LogFormat($"Purchaser: Confirming \"{productId}\"");

			var product = GetData(productId);

			App.Analytics.Purchase(product.isoCurrencyCode, product.localizedPrice.ToString());

			AnalyticsData.Purchase(product);

			// Only consumables are confirmed with the store; a non-consumable transaction stays
			// pending.
			switch (product.type)
			{
				case ProductType.Consumable:
					controller.ConfirmPendingPurchase(product.prod);
					break;
				case ProductType.NonConsumable:
					break;
			}

			// During restore no purchase callback runs; init completion is reported by
			// OnWaitRestore instead.
			if (NotRestoring)
			{
				SetPurchaseOk();
			}
		}

		/// <summary>
		/// During restore the entry is removed so OnWaitRestore can finish; in Sent, a mismatched
		/// id is only logged and the state stays Sent.
		/// </summary>
		private void OnBackendPurchaseFailure(string productId)
		{
			Debug.LogFormat($"Purchaser: OnBackendPurchaseFailure(): \"{productId}\"");

			if (IsRestoring)
			{
				int index = restoring.IndexOf(productId);
				if (index < 0)
				{
					Debug.LogErrorFormat($"Purchaser: OnBackendPurchaseFailure(): Restoring Product Not Found \"{productId}\"");
				}
				else
				{
					restoring.RemoveAt(index);
				}
			}
			else if (IsSentPurchase)
			{
				if (productId != purchase.id)
				{
					Debug.LogErrorFormat($"Purchaser: OnBackendPurchaseFailure(): Invalid Product \"{productId}\", expected \"{purchase.id}\"");
				}
				else
				{
					SetPurchaseFailure();
				}
			}
			else
			{
				Debug.LogErrorFormat($"Purchaser: OnBackendPurchaseFailure(): \"{productId}\": Unsupported State: \"{state}\"");
			}
		}
	}
}

// Stand-in for Unity IAP (UnityEngine.Purchasing): the catalog comes from src/Resources/IAPProductCatalog.json and the store answers every purchase unpaid; only test code can make it paid.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.Json;
using System.Security.Cryptography;
using UnityEngine.Events;

namespace UnityEngine.Purchasing {
	public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }

	public class ProductDefinition {
		public string id { get; internal set; }
	}

	public class ProductMetadata {
		public string localizedPriceString { get; internal set; }
		public decimal localizedPrice { get; internal set; }
		public string isoCurrencyCode { get; internal set; }
	}

	public class Product {
		public ProductDefinition definition { get; internal set; }
		public ProductMetadata metadata { get; internal set; }
		public string receipt { get; internal set; }
	}

	public class ProductCatalogItem {
		public string id;
		public decimal price;
		public string currency;
	}

	public class ProductCatalog {
		public List<ProductCatalogItem> products = new List<ProductCatalogItem>();
		public ICollection<ProductCatalogItem> allProducts { get { return products; } }

		static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

		public static ProductCatalog LoadDefaultCatalog() {
			TextAsset asset = Resources.Load<TextAsset>("IAPProductCatalog");
			if (asset == null) return new ProductCatalog();
			return JsonSerializer.Deserialize<ProductCatalog>(asset.text, options);
		}
	}

	public interface IStoreConfiguration { }
	public interface IAppleConfiguration : IStoreConfiguration { bool canMakePayments { get; } }

	public class StandardPurchasingModule {
		// Host input: the reason the store gives for every unpaid purchase.
		public static PurchaseFailureReason HostFailureReason = PurchaseFailureReason.UserCancelled;
		// Test code only: the store takes the payment and returns a signed receipt.
		internal static bool HostPaid;
		// Test code only: the bundle id written into the receipt (null: Application.bundleIdentifier).
		internal static string HostReceiptBundleId;

		static readonly StandardPurchasingModule instance = new StandardPurchasingModule();
		public static StandardPurchasingModule Instance() { return instance; }
	}

	public class ConfigurationBuilder {
		class Config : IAppleConfiguration { public bool canMakePayments { get { return true; } } }

		public static ConfigurationBuilder Instance(StandardPurchasingModule module) { return new ConfigurationBuilder(); }
		/// <summary>
		/// canMakePayments is always true here; in Unity IAP it reports whether the device allows
		/// payments.
		/// </summary>
		public T Configure<T>() where T : IStoreConfiguration { return (T)(IStoreConfiguration)new Config(); }
	}

	public interface IStoreController {
		IEnumerable<Product> products { get; }
	}

	class LocalStore : IStoreController {
		internal readonly Dictionary<string, Product> byId = new Dictionary<string, Product>();
		public IEnumerable<Product> products { get { return byId.Values; } }

		internal bool Purchase(Product p, out PurchaseFailureReason reason) {
			reason = PurchaseFailureReason.ProductUnavailable;
			if (p == null) return false;
			p.receipt = null;
			reason = StandardPurchasingModule.HostFailureReason;
			if (!StandardPurchasingModule.HostPaid) return false;
			string tid = "GPA." + Guid.NewGuid().ToString("N");
			string payload = JsonSerializer.Serialize(new Dictionary<string, string> {
				{ "orderId", tid },
				{ "packageName", StandardPurchasingModule.HostReceiptBundleId ?? Application.bundleIdentifier ?? "" },
				{ "productId", p.definition.id } });
			string signature = Convert.ToBase64String(HMACSHA256.HashData(GooglePlayTangle.Data(), Encoding.UTF8.GetBytes(payload)));
			p.receipt = JsonSerializer.Serialize(new Dictionary<string, string> {
				{ "Store", "GooglePlay" }, { "TransactionID", tid }, { "Payload", payload }, { "Signature", signature } });
			return true;
		}
	}

	public class IAPButton : MonoBehaviour {
		[Serializable] public class OnPurchaseCompletedEvent : UnityEvent<Product> { }
		[Serializable] public class OnPurchaseFailedEvent : UnityEvent<Product, PurchaseFailureReason> { }

		public string productId;
		public OnPurchaseCompletedEvent onPurchaseComplete = new OnPurchaseCompletedEvent();
		public OnPurchaseFailedEvent onPurchaseFailed = new OnPurchaseFailedEvent();

		/// <summary>
		/// The result event fires before this method returns; in Unity IAP the purchase finishes
		/// later through store callbacks.
		/// </summary>
		public void PurchaseProduct() {
			IAPButtonStoreManager m = IAPButtonStoreManager.Instance;
			Product p = m.GetProduct(productId);
			PurchaseFailureReason reason;
			if (m.store.Purchase(p, out reason)) onPurchaseComplete.Invoke(p);
			else onPurchaseFailed.Invoke(p, reason);
		}

		// Initializes the store from the catalog at first use; the local store is ready at once.
		public class IAPButtonStoreManager {
			static IAPButtonStoreManager instance;
			public static IAPButtonStoreManager Instance { get { return instance ?? (instance = new IAPButtonStoreManager()); } }

			internal readonly LocalStore store = new LocalStore();
			public IStoreController StoreController { get { return store; } }

			IAPButtonStoreManager() {
				foreach (ProductCatalogItem item in ProductCatalog.LoadDefaultCatalog().allProducts) {
					string cur = item.currency ?? "JPY";
					// The price text is built here from the catalog, with a missing currency taken
					// as JPY; in Unity IAP localizedPriceString comes from the store.
					string priceText = cur == "JPY" ? "¥" + item.price.ToString("#,0", CultureInfo.InvariantCulture)
						: item.price.ToString("0.00", CultureInfo.InvariantCulture) + " " + cur;
					store.byId[item.id] = new Product {
						definition = new ProductDefinition { id = item.id },
						metadata = new ProductMetadata { localizedPriceString = priceText, localizedPrice = item.price, isoCurrencyCode = cur } };
				}
			}

			public Product GetProduct(string id) {
				Product p;
				return id != null && store.byId.TryGetValue(id, out p) ? p : null;
			}
		}
	}
}

// Stand-in for the store (billing) library: the configured products, no prices, no payment.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing {
	public enum ProductType { Consumable, NonConsumable }
	public enum PurchaseProcessingResult { Complete }
	public enum InitializationFailureReason { PurchasingUnavailable }
	public enum PurchaseFailureReason { PaymentDeclined }

	public interface IStoreListener {
		void OnInitialized (IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed (InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase (PurchaseEventArgs e);
		void OnPurchaseFailed (Product product, PurchaseFailureReason failureReason);
	}
	public interface IStoreController {
		ProductCollection products { get; }
		void InitiatePurchase (Product product);
	}
	public interface IExtensionProvider { T GetExtension<T> () where T : IStoreExtension; }
	public interface IStoreExtension { }
	public interface IAppleExtensions : IStoreExtension { void RestoreTransactions (Action<bool> callback); }
	public interface IStoreConfiguration { }
	public interface IGooglePlayConfiguration : IStoreConfiguration { void SetPublicKey (string key); }
	public interface IPurchasingModule { }

	public class StandardPurchasingModule : IPurchasingModule {
		public static StandardPurchasingModule Instance () { return new StandardPurchasingModule (); }
	}

	// Product id by store name, filled with a collection initializer.
	public class IDs : Dictionary<string, string> { }

	public static class GooglePlay { public const string Name = "GooglePlay"; }

	public class ConfigurationBuilder : IGooglePlayConfiguration {
		internal readonly List<Product> products = new List<Product> ();
		public static ConfigurationBuilder Instance (IPurchasingModule module) { return new ConfigurationBuilder (); }
		public T Configure<T> () where T : IStoreConfiguration { return (T)(object)this; }
		void IGooglePlayConfiguration.SetPublicKey (string key) { }
		public ConfigurationBuilder AddProduct (string id, ProductType type, IDs storeIDs) {
			products.Add (new Product { definition = new ProductDefinition { id = id, type = type } });
			return this;
		}
	}

	public class ProductDefinition { public string id; public ProductType type; }
	// The stand-in store has no prices.
	public class ProductMetadata { public string localizedPriceString = "", localizedDescription = ""; }
	public class Product {
		public ProductDefinition definition;
		public ProductMetadata metadata = new ProductMetadata ();
		public bool availableToPurchase = true;
	}
	public class ProductCollection {
		public Product[] all;
		public Product WithID (string id) { return Array.Find (all, p => p.definition.id == id); }
	}
	public class PurchaseEventArgs {
		public Product purchasedProduct;
		public PurchaseEventArgs (Product product) { purchasedProduct = product; }
	}

	public static class UnityPurchasing {
		// Only a test sets this: then every purchase answers paid. Off, every purchase answers unpaid.
		public static bool AnswersPaid;

		public static void Initialize (IStoreListener listener, ConfigurationBuilder builder) {
			Store store = new Store { listener = listener, products = new ProductCollection { all = builder.products.ToArray () } };
			// This stub calls OnInitialized before Initialize returns; Unity IAP reports
			// initialization later, asynchronously.
			listener.OnInitialized (store, store);
		}

		class Store : IStoreController, IExtensionProvider, IAppleExtensions {
			public IStoreListener listener;
			public ProductCollection products { get; set; }

			public void InitiatePurchase (Product product) {
				Debug.Log ("Store: " + product.definition.id + (AnswersPaid ? " paid" : " unpaid, no payment here"));
				if (AnswersPaid) listener.ProcessPurchase (new PurchaseEventArgs (product));
				else listener.OnPurchaseFailed (product, PurchaseFailureReason.PaymentDeclined);
			}
			public T GetExtension<T> () where T : IStoreExtension { return (T)(object)this; }
			/// <summary>
			/// Restore always reports failure in this stub; the real Apple extension passes on the
			/// store's result.
			/// </summary>
			public void RestoreTransactions (Action<bool> callback) { callback (false); }
		}
	}
}

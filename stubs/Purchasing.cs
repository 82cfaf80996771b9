// Stand-in for Unity IAP, the app stores' billing (not Unity's code). It answers unpaid: a purchase fails,
// unless a test's own call has set UnityPurchasing.approvePurchases. Restoring finds nothing to restore.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Purchasing.Extension;

namespace UnityEngine.Purchasing
{
	public enum ProductType
	{
		Consumable,
		NonConsumable,
		Subscription
	}

	public enum PurchaseProcessingResult
	{
		Complete,
		Pending
	}

	public enum PurchaseFailureReason
	{
		PaymentDeclined
	}

	public enum InitializationFailureReason
	{
		PurchasingUnavailable
	}

	public interface IStoreListener
	{
		void OnInitialized (IStoreController controller, IExtensionProvider extensions);

		void OnInitializeFailed (InitializationFailureReason error);

		PurchaseProcessingResult ProcessPurchase (PurchaseEventArgs args);

		void OnPurchaseFailed (Product product, PurchaseFailureReason failureReason);
	}

	public interface IStoreController
	{
		ProductCollection products { get; }

		void InitiatePurchase (Product product);
	}

	public interface IExtensionProvider
	{
		T GetExtension<T> () where T : IStoreExtension;
	}

	public interface IStoreExtension
	{
	}

	public interface IAppleExtensions : IStoreExtension
	{
		void RestoreTransactions (Action<bool> callback);
	}

	public class ProductDefinition
	{
		public string id, storeSpecificId;
	}

	public class Product
	{
		public ProductDefinition definition;
		public bool availableToPurchase = true;
	}

	public class ProductCollection
	{
		internal readonly List<Product> all = new List<Product> ();

		public Product WithID (string id)
		{
			return all.FirstOrDefault (p => p.definition.id == id);
		}
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct;
	}

	// A product's ID in each store.
	public class IDs : IEnumerable
	{
		internal readonly Dictionary<string, string> byStore = new Dictionary<string, string> ();

		public void Add (string id, params string[] stores)
		{
			foreach (string store in stores) {
				byStore [store] = id;
			}
		}

		public IEnumerator GetEnumerator ()
		{
			return byStore.GetEnumerator ();
		}
	}

	public static class AppleAppStore
	{
		public const string Name = "AppleAppStore";
	}

	public static class GooglePlay
	{
		public const string Name = "GooglePlay";
	}

	public class StandardPurchasingModule : IPurchasingModule
	{
		public static StandardPurchasingModule Instance ()
		{
			return new StandardPurchasingModule ();
		}
	}

	public class ConfigurationBuilder
	{
		internal readonly ProductCollection products = new ProductCollection ();

		public static ConfigurationBuilder Instance (IPurchasingModule module)
		{
			return new ConfigurationBuilder ();
		}

		public ConfigurationBuilder AddProduct (string id, ProductType type)
		{
			return AddProduct (id, type, new IDs ());
		}

		public ConfigurationBuilder AddProduct (string id, ProductType type, IDs storeIDs)
		{
			string storeSpecificId;
			storeIDs.byStore.TryGetValue (Application.platform == RuntimePlatform.Android ? GooglePlay.Name : AppleAppStore.Name, out storeSpecificId);
			products.all.Add (new Product { definition = new ProductDefinition { id = id, storeSpecificId = storeSpecificId ?? id } });
			return this;
		}
	}

	public static class UnityPurchasing
	{
		public static bool approvePurchases;

		/// <summary>
		/// The listener hears OnInitialized at once, inside this call, while Unity IAP initializes
		/// in the background and reports success or failure later.
		/// </summary>
		public static void Initialize (IStoreListener listener, ConfigurationBuilder builder)
		{
			Store store = new Store { listener = listener, products = builder.products };
			listener.OnInitialized (store, store);
		}

		class Store : IStoreController, IExtensionProvider, IAppleExtensions
		{
			public IStoreListener listener;

			public ProductCollection products { get; set; }

			/// <summary>
			/// The outcome reaches the listener before InitiatePurchase returns, while Unity IAP
			/// reports it later, once the store answers.
			/// </summary>
			public void InitiatePurchase (Product product)
			{
				if (approvePurchases) {
					listener.ProcessPurchase (new PurchaseEventArgs { purchasedProduct = product });
				} else {
					listener.OnPurchaseFailed (product, PurchaseFailureReason.PaymentDeclined);
				}
			}

			public T GetExtension<T> () where T : IStoreExtension
			{
				return (T)(IStoreExtension)this;
			}

			public void RestoreTransactions (Action<bool> callback)
			{
				callback (true);
			}
		}
	}
}

namespace UnityEngine.Purchasing.Extension
{
	public interface IPurchasingModule
	{
	}
}

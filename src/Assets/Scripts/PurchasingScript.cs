using System;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;
using UnityEngine;

/// <summary>
/// Sets up Unity IAP with the listed products and, when a purchase is processed, writes each game
/// pack's rewards into PlayerPrefs.
/// </summary>
public class PurchasingScript : MonoBehaviour, IStoreListener
{
	/// <summary>
	/// These three are registered and handled below but grant no reward in ProcessPurchase.
	/// </summary>
	public static string kProductIDConsumable = "consumable";
	public static string kProductIDNonConsumable = "nonconsumable";
	public static string kProductIDSubscription = "subscription";
	public static string MyProduct1 = "noads_pack";
	public static string MyProduct2 = "unlockall_pack";

	private static string kProductNameAppleSubscription = "com.unity3d.subscription.new";
	private static string kProductNameGooglePlaySubscription = "com.unity3d.subscription.original";

	/// <summary>
	/// Static so the store references outlive this component across scene loads; Start initializes
	/// only while they are unset.
	/// </summary>
	private static IStoreController m_StoreController;
	private static IExtensionProvider m_StoreExtensionProvider;	

	void Start ()
	{
		if ( m_StoreController == null) {
			InitializePurchasing ();
		}

	}


	public void InitializePurchasing() {
		
		if (IsInitialized()) {
			return;
		}

		// All products must be added before Initialize. The result arrives asynchronously in
		// OnInitialized or OnInitializeFailed, and buying before then only logs a failure.
		var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

		builder.AddProduct(kProductIDConsumable, ProductType.Consumable);
		builder.AddProduct(kProductIDNonConsumable, ProductType.NonConsumable);
		// The subscription has a different ID on each store, mapped to the general ID that the
		// rest of this class uses.
		builder.AddProduct(kProductIDSubscription, ProductType.Subscription, new IDs(){
			{ kProductNameAppleSubscription, AppleAppStore.Name },
			{ kProductNameGooglePlaySubscription, GooglePlay.Name },
		});

		// Both packs use the same ID on both stores and are registered as Consumable. Their effect
		// lives only in the PlayerPrefs keys written in ProcessPurchase.
		builder.AddProduct(MyProduct1, ProductType.Consumable, new IDs {

			{ MyProduct1, AppleAppStore.Name},
			{ MyProduct1, GooglePlay.Name},
		});

		builder.AddProduct(MyProduct2, ProductType.Consumable, new IDs {

			{ MyProduct2, AppleAppStore.Name},
			{ MyProduct2, GooglePlay.Name},
		});
		UnityPurchasing.Initialize(this, builder);
	}


	private bool IsInitialized()
	{
		// Only say we are initialized if both the Purchasing references are set.
		return m_StoreController != null && m_StoreExtensionProvider != null;
	}

	public void BuyConsumable()
	{
		// Buy the consumable product using its general identifier. Expect a response either 
		// through ProcessPurchase or OnPurchaseFailed asynchronously.
		BuyProductID(kProductIDConsumable);
	}

	public void BuyMyProduct1()
	{
		BuyProductID(MyProduct1);
	}

	public void BuyMyProduct2()
	{
		BuyProductID(MyProduct2);
	}


	public void BuyNonConsumable()
	{
		// Buy the non-consumable product using its general identifier. Expect a response either 
		// through ProcessPurchase or OnPurchaseFailed asynchronously.
		BuyProductID(kProductIDNonConsumable);
	}


	public void BuySubscription()
	{
		// Buy the subscription product using its the general identifier. Expect a response either 
		// through ProcessPurchase or OnPurchaseFailed asynchronously.
		// Notice how we use the general product identifier in spite of this ID being mapped to
		// custom store-specific identifiers above.
		BuyProductID(kProductIDSubscription);
	}


	/// <summary>
	/// Logs and returns when not initialized or when the product is unknown or unavailable. In
	/// those cases no purchase callback follows.
	/// </summary>
	void BuyProductID(string productId)
	{
		// If Purchasing has been initialized ...
		if (IsInitialized())
		{
			// ... look up the Product reference with the general product identifier and the Purchasing 
			// system's products collection.
			Product product = m_StoreController.products.WithID(productId);

			// If the look up found a product for this device's store and that product is ready to be sold ... 
			if (product != null && product.availableToPurchase)
			{
				Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
				// ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed 
				// asynchronously.
				m_StoreController.InitiatePurchase(product);
			}
			// Otherwise ...
			else
			{
				// ... report the product look-up failure situation  
				Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
			}
		}
		// Otherwise ...
		else
		{
			// ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or 
			// retrying initiailization.
			Debug.Log("BuyProductID FAIL. Not initialized.");
		}
	}


	// Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google. 
	// Apple currently requires explicit purchase restoration for IAP, conditionally displaying a password prompt.
	public void RestorePurchases()
	{
		// If Purchasing has not yet been set up ...
		if (!IsInitialized())
		{
			// ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.
			Debug.Log("RestorePurchases FAIL. Not initialized.");
			return;
		}


		// If we are running on an Apple device ... 
		if (Application.platform == RuntimePlatform.IPhonePlayer || 
			Application.platform == RuntimePlatform.OSXPlayer)
		{
			// ... begin restoring purchases
			Debug.Log("RestorePurchases started ...");

			// Fetch the Apple store-specific subsystem.
			var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
			// Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
			// the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
			apple.RestoreTransactions((result) => {
				// The first phase of restoration. If no more responses are received on ProcessPurchase then 
				// no purchases are available to be restored.
				Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
			});
		}
		// Otherwise ...
		else
		{
			// We are not running on an Apple device. No work is necessary to restore purchases.
			Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
		}
	}

	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{
		// Purchasing has succeeded initializing. Collect our Purchasing references.
		Debug.Log("OnInitialized: PASS");

		// Overall Purchasing system, configured with products for this application.
		m_StoreController = controller;
		// Store specific subsystem, for accessing device-specific store features.
		m_StoreExtensionProvider = extensions;
	}


	public void OnInitializeFailed(InitializationFailureReason error)
	{
		// Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
		Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
	}


	/// <summary>
	/// Called for each new or restored purchase. IDs are matched with ordinal, case-sensitive
	/// comparison. Returning Complete tells the store the purchase is finished, so rewards must
	/// already be saved when this returns.
	/// </summary>
	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
	{
		// A consumable product has been purchased by this user.
		if (String.Equals(args.purchasedProduct.definition.id, kProductIDConsumable, StringComparison.Ordinal))
		{
			Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
		}
		// Or ... a non-consumable product has been purchased by this user.
		else if (String.Equals(args.purchasedProduct.definition.id, kProductIDNonConsumable, StringComparison.Ordinal))
		{
			Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
		}
		else if (String.Equals(args.purchasedProduct.definition.id, MyProduct1, StringComparison.Ordinal))
		{
			print ("my product1 is purchased");
			// isAdsoff = 1 is checked elsewhere before rewarded ads are shown and interstitials
			// are loaded.
			PlayerPrefs.SetInt ("Purchasing", 1);
			PlayerPrefs.SetInt ("isAdsoff", 1);
			Debug.Log (string.Format ("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
		}
		else if (String.Equals(args.purchasedProduct.definition.id, MyProduct2, StringComparison.Ordinal))
		{
			
			print ("my product2 is purchased");

			// Price 0 reads as owned on the cycle selection screen. Setting CarPrice1 here also
			// stops that screen from seeding prices later, because it seeds only while that key is
			// missing.
			PlayerPrefs.SetInt ("CarPrice1", 0);
			PlayerPrefs.SetInt ("CarPrice2", 0);
			PlayerPrefs.SetInt ("CarPrice3", 0);

			PlayerPrefs.SetInt ("isAdsoff", 1);
			// 19 is the highest level index, the same cap UIScript uses for LevelNumber and
			// UnlockedLevels.
			PlayerPrefs.SetInt ("UnlockedLevels", 19);

			Debug.Log (string.Format ("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
		}
		else if (String.Equals(args.purchasedProduct.definition.id, kProductIDSubscription, StringComparison.Ordinal))
		{
			Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
		}
		// Or ... a product has been purchased by this user which is not recognized.
		else
		{
			// Produce a log indicating an unrecognized product identifier.

			Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
		}

		// Return a flag indicating whether this product has completely been received, or if the application needs 
		// to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still 
		// saving purchased products to the cloud, and when that save is delayed. 
		return PurchaseProcessingResult.Complete;
	}


	public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
	{
		// A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
		// this reason with the user.
		Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
	}
}

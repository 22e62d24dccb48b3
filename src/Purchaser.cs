using System;
using UnityEngine;
using UnityEngine.Purchasing;
using System.Collections.Generic;

public class Purchaser : MonoBehaviour, IStoreListener {
	public static string kProductIDConsumable = "consumable";
	public static string kProductIDNonConsumable = "nonconsumable";
	public static string kProductIDSubscription = "subscription";


	// Apple App Store-specific product identifier for the subscription product.
	private static string kProductNameAppleSubscription = "com.unity3d.subscription.new";

	// Google Play Store-specific product identifier subscription product.
	private static string kProductNameGooglePlaySubscription = "com.unity3d.subscription.original";


	/// <summary>
	/// These are static, so a controller from an earlier Purchaser instance survives and Start does
	/// not initialize again.
	/// </summary>
	private static IStoreController m_StoreController;          // The Unity Purchasing system.
	private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.
	private static Purchaser _instance;

	public static Purchaser Instance {
		get {
			if (_instance == null)
				_instance = FindObjectOfType<Purchaser>();
			return _instance;
		}
	}

	void Start() {
        if (m_StoreController == null) {
			InitializePurchasing();
		}
	}

	public void InitializePurchasing() {
		// If we have already connected to Purchasing ...
		if (IsInitialized()) {
			return;
		}

		var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
		// Google Play is given the public key from AdsManager before any product is added.
		builder.Configure<IGooglePlayConfiguration>().SetPublicKey(AdsManager.Instance.storePublicKey);
		// Each product is registered under its own id for Google Play only. The flag picks
		// Consumable; otherwise the product is NonConsumable.
		for(int a=0; a< AdsManager.Instance.productIds.Length; a++){
			if(AdsManager.Instance.productIds[a].isConsumable)
				builder.AddProduct(AdsManager.Instance.productIds[a].id, ProductType.Consumable, new IDs() { { AdsManager.Instance.productIds[a].id , GooglePlay.Name } });
			else
				builder.AddProduct(AdsManager.Instance.productIds[a].id, ProductType.NonConsumable, new IDs() { { AdsManager.Instance.productIds[a].id , GooglePlay.Name } });
		}

		UnityPurchasing.Initialize(this, builder);
	}


	/// <summary>
	/// Both references are set together in OnInitialized. A failed initialization leaves this
	/// false, so every buy or restore only logs.
	/// </summary>
	private bool IsInitialized() {
		// Only say we are initialized if both the Purchasing references are set.
		return m_StoreController != null && m_StoreExtensionProvider != null;
    }


    public void BuyConsumable() {
		// Buy the consumable product using its general identifier. Expect a response either through ProcessPurchase or OnPurchaseFailed asynchronously.
		BuyProductID(kProductIDConsumable);
	}


	public void BuyNonConsumable() {
		// Buy the non-consumable product using its general identifier. Expect a response either through ProcessPurchase or OnPurchaseFailed asynchronously.
		BuyProductID(kProductIDNonConsumable);
	}


	public void BuySubscription() {
		BuyProductID(kProductIDSubscription);
	}

	/// <summary>
	/// The index is into AdsManager.productIds, and an out-of-range index throws.
	/// </summary>
	public void BuyProductID(int index) {
		BuyProductID(AdsManager.Instance.productIds[index].id);
	}


	private void BuyProductID(string productId) {
		// If Purchasing has been initialized ...
		if (IsInitialized()) {
			// ... look up the Product reference with the general product identifier and the Purchasing system's products collection.
			Product product = m_StoreController.products.WithID(productId);


			// If the look up found a product for this device's store and that product is ready to be sold ... 
			if (product != null && product.availableToPurchase) {
				Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
				// ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed asynchronously.
				m_StoreController.InitiatePurchase(product);
			}
			// Otherwise ...
			else {
				// ... report the product look-up failure situation  
				Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
			}
		}
		// Otherwise ...
		else {
			// ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or retrying initialization.
			Debug.Log("BuyProductID FAIL. Not initialized.");
		}
	}


    // Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google. 
    // Apple currently requires explicit purchase restoration for IAP, conditionally displaying a password prompt.
    public void RestorePurchases() {
		// If Purchasing has not yet been set up ...
		if (!IsInitialized()) {
			// ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.
			Debug.Log("RestorePurchases FAIL. Not initialized.");
			return;
		}


		// If we are running on an Apple device ... 
		if (Application.platform == RuntimePlatform.IPhonePlayer ||
			Application.platform == RuntimePlatform.OSXPlayer) {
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
		else {
			// We are not running on an Apple device. No work is necessary to restore purchases.
			Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
		}
	}


	//  
	// --- IStoreListener
	//

	public void OnInitialized(IStoreController controller, IExtensionProvider extensions) {
		// Purchasing has succeeded initializing. Collect our Purchasing references.
		Debug.Log("OnInitialized: PASS " + controller.products.all.Length);


		// Overall Purchasing system, configured with products for this application.
		m_StoreController = controller;
		// Store specific subsystem, for accessing device-specific store features.
		m_StoreExtensionProvider = extensions;

		// Localized prices are stored in PlayerPrefs under each product id, where
		// MyAdsManager.Set_InAppPrice reads them. They persist, so later launches show the last
		// known price before the store replies.
		ProductCollection products = m_StoreController.products;
		Product[] productCollection = products.all;
		foreach (Product item in productCollection)
		{
			PlayerPrefs.SetString (item.definition.id, item.metadata.localizedPriceString);
		}
	}


	/// <summary>
	/// The references stay null, and InitializePurchasing may be called again to retry.
	/// </summary>
	public void OnInitializeFailed(InitializationFailureReason error) {
		// Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
		Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
	}

	void PurchaseSucceded (Product purchase) {
		AdsManager.Instance.PurchaseSuccess (purchase.definition.id);
		FirebaseAnalyticsHandler.TrackEvent (purchase.definition.id, "success");
	}

	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args) {
		// The reward is granted before Complete is returned. Complete tells Unity IAP the
		// transaction is finished, so it is not delivered again.
		PurchaseSucceded (args.purchasedProduct);

		Product product = args.purchasedProduct;
		Dictionary<string, string> keyValues = new Dictionary<string, string>();
        keyValues.Add(product.definition.id, product.metadata.localizedDescription);
		return PurchaseProcessingResult.Complete;
	}


	public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason) {
		// Only analytics records the failure, and nothing is granted.
		FirebaseAnalyticsHandler.TrackEvent (product.definition.id, "failed");
		// A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
		// this reason with the user to guide their troubleshooting actions.
	}
}

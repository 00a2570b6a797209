/*
 * Wraps Unity IAP: the first access or Start creates a persistent instance and registers the
 * consumable and non-consumable product IDs, and the store answers asynchronously through the
 * IStoreListener callbacks, whose controller and extension provider are kept in static fields.
 * Purchases start with PurchaseProduct, and a successful one reaches ProcessPurchase, which
 * applies the reward in ThanhCong, raises _OnCompletePayment and counts the purchase. Failures
 * raise __OnFailPayment and log an analytics event. Prices, availability and Apple restores are
 * read from the same stored controller once it is initialized.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using Firebase.Analytics;
using UnityEngine;
using UnityEngine.Purchasing;

public class IapManager : MonoBehaviour, IStoreListener
{
	public delegate void PurchaseEvent(string productID);

	private static IapManager instance;
	private string[] productIDsComsubable =
	    new string[] {"premium", "gems_200", "gems_600", "gems_1500", "gems_1500_saleoff1", "gems_1500_saleoff2", "gems_3200", "gems_10000"};

	private string[] productIDsNonComsubable = new string[]
	{
		"vip",
		"hammer_pack",
		"argent_pack",
		"argent_pack_saleoff1",
		"argent_pack_saleoff2",
		"axel_pack",
		"axel_pack_saleoff1",
		"axel_pack_saleoff2",
		"jin_pack",
		"jin_pack_saleoff1",
		"jin_pack_saleoff2",
		"baney_pack",
		"baney_pack_saleoff1",
		"baney_pack_saleoff2"
	};

	
	/// <summary>
	/// Static so the store connection survives when a new IapManager replaces the old one; null
	/// until OnInitialized runs.
	/// </summary>
	private static IStoreController m_StoreController; 
	private static IExtensionProvider m_StoreExtensionProvider;

	public static IapManager Instance
	{
		get
		{
			if (instance == null)
			{
				// Reuses an instance already in the scene before creating a new GameObject, and
				// either way keeps it across scene loads.
				instance = (IapManager)FindObjectOfType(typeof(IapManager));
				if (instance == null)
				{
					instance = new GameObject("IapManager").AddComponent<IapManager>();
				}
				DontDestroyOnLoad(instance.gameObject);
			}
			return instance;
		}
	}

    // Use this for initialization
    void Start() {
		instance = this;
		DontDestroyOnLoad(this.gameObject);

	    // Skips re-initialisation when an earlier instance already connected to the store.
	    if (m_StoreController == null)
	    {
		    InitializePurchasing();
	    }
    }

	// Update is called once per frame
	void Update () {
	}

	public void InitializePurchasing()
	{
		if (IsInitialized())
		{
			return;
		}
		var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
		for (int i = 0; i < productIDsComsubable.Length; ++i)
		{
			builder.AddProduct(productIDsComsubable[i], ProductType.Consumable);
		}

		for (int i = 0; i < productIDsNonComsubable.Length; ++i)
		{
			builder.AddProduct(productIDsNonComsubable[i], ProductType.NonConsumable);
		}

		// Asynchronous: the result arrives later in OnInitialized or OnInitializeFailed, so
		// IsInitialized stays false until then.
		UnityPurchasing.Initialize(this, builder);
	}

	public bool IsInitialized()
	{
		return m_StoreController != null && m_StoreExtensionProvider != null;
	}

	/// <summary>
	/// Applies the reward for a product ID: gem packs add gems, premium and vip set flags with
	/// today's date and add gems, and the character packs set their flag and unlock a player type
	/// and a gun. Sale-off IDs fall through to the same case and write the base product's keys. An
	/// ID with no case grants nothing but still raises the event and is counted.
	/// </summary>
	void ThanhCong(string id)
	{
		switch (id)
		{
		case "premium":
			ObscuredPrefs.SetBool("premium", true);
			ObscuredPrefs.SetInt("premium_count", 0);
			ObscuredPrefs.SetString("premium_day", DateTime.Today.ToString());
			CoinManager.AddGem(300);
			break;
		case "vip":
			ObscuredPrefs.SetBool("vip", true);
			ObscuredPrefs.SetString("vip_day", DateTime.Today.ToString());
			CoinManager.AddGem(1000);
			break;
		case "gems_200":
			CoinManager.AddGem(200);
			break;
		case "gems_600":
			CoinManager.AddGem(600);
			break;
		case "gems_1500":
		case "gems_1500_saleoff1":
		case "gems_1500_saleoff2":
			CoinManager.AddGem(1500);
			break;
		case "gems_3200":
			CoinManager.AddGem(3200);
			break;
		case "gems_10000":
			CoinManager.AddGem(10000);
			break;
		case "hammer_pack":
			ObscuredPrefs.SetBool("hammer_pack", true);
			ObscuredPrefs.SetString("hammer_pack_day", DateTime.Today.ToString());

			PlayerData.UnLock(PlayerData.TYPE.CYBORG);
			GunData.Unlock(GunData.TYPE.ROCKET);
			break;
		case "argent_pack":
		case "argent_pack_saleoff1":
		case "argent_pack_saleoff2":
			ObscuredPrefs.SetBool("argent_pack", true);
			ObscuredPrefs.SetString("argent_pack_day", DateTime.Today.ToString());

			PlayerData.UnLock(PlayerData.TYPE.IRON);
			
			GunData.Unlock(GunData.TYPE.FIRE);
			break;
		case "axel_pack":
		case "axel_pack_saleoff1":
		case "axel_pack_saleoff2":
			ObscuredPrefs.SetBool("axel_pack", true);
			ObscuredPrefs.SetString("axel_pack_day", DateTime.Today.ToString());

			PlayerData.UnLock(PlayerData.TYPE.KAMEN);
			GunData.Unlock(GunData.TYPE.PLASMA);
			break;
		case "jin_pack":
		case "jin_pack_saleoff1":
		case "jin_pack_saleoff2":
			ObscuredPrefs.SetBool("jin_pack", true);
			ObscuredPrefs.SetString("jin_pack_day", DateTime.Today.ToString());

			PlayerData.UnLock(PlayerData.TYPE.IRON);
			GunData.Unlock(GunData.TYPE.FIRE);
			break;
		case "baney_pack":
		case "baney_pack_saleoff1":
		case "baney_pack_saleoff2":
			ObscuredPrefs.SetBool("baney_pack", true);
			ObscuredPrefs.SetString("baney_pack_day", DateTime.Today.ToString());

			PlayerData.UnLock(PlayerData.TYPE.BATMAN);
			GunData.Unlock(GunData.TYPE.THUNDER);
			break;
		
		}
		
		_OnCompletePayment(id);

		// Running total of completed purchases, stored in plain PlayerPrefs and sent as a user
		// property; the third purchase sends "3".
		int purchase_count = PlayerPrefs.GetInt("fb_purchaseCount", 0);
		purchase_count++;
		PlayerPrefs.SetInt("fb_purchaseCount", purchase_count);
		Constant.LogUserProperty("purchase_count", purchase_count.ToString());
	}

	public void PurchaseProduct(string id)
	{
		BuyProductID(id);
	}

	/// <summary>
	/// Only starts the purchase; the outcome comes back through ProcessPurchase or
	/// OnPurchaseFailed, and failed checks here are only logged.
	/// </summary>
	private void BuyProductID(string productId) {
		if (IsInitialized()) {
			Product product = m_StoreController.products.WithID(productId);

			if (product != null && product.availableToPurchase) {
				Debug.Log (string.Format ("Purchasing product asychronously: '{0}'", product.definition.id));
				m_StoreController.InitiatePurchase (product);
			} else {
				Debug.Log ("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
			}
		} else {
			Debug.Log ("BuyProductID FAIL. Not initialized.");
		}
	}

	public void RestorePurchases()
	{
		if (!IsInitialized())
		{
			Debug.Log("RestorePurchases FAIL. Not initialized.");
			return;
		}

		// Restore is only attempted on iOS and macOS players; restored items are delivered again
		// through ProcessPurchase.
		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer)
		{
			Debug.Log("RestorePurchases started ...");

			var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
			apple.RestoreTransactions(result => {
				Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
			});
		}
		else
		{
			Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
		}
	}

	public static event PurchaseEvent _OnCompletePayment;

	public void OnInitialized(IStoreController controller, IExtensionProvider extensions) {
		Debug.Log("OnInitialized: PASS");

		m_StoreController = controller;
		m_StoreExtensionProvider = extensions;
	}

	public void OnInitializeFailed(InitializationFailureReason error) {
		Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
	}

	/// <summary>
	/// Rewards are applied only while something is subscribed to _OnCompletePayment; the purchase
	/// is reported Complete in either case, so the store treats it as finished.
	/// </summary>
	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args) {
		if (_OnCompletePayment != null)
		{
			ThanhCong(args.purchasedProduct.definition.id);
			MonoBehaviour.print(args.purchasedProduct.receipt);
		}

		return PurchaseProcessingResult.Complete;
	}

	public static event PurchaseEvent __OnFailPayment;

	public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason) {
		if (__OnFailPayment != null)
		{
			__OnFailPayment(product.definition.id);
		}
		Constant.LogFirebaseEvent("IAP", new Parameter("Status", "fail"));
		Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
	}

	public string GetProductLocalizePrice(string productID)
	{
		// Shows the localized loading text until the store is initialized.
		string result = CustomLocalization.Get("loading");//Đang tải...
		if (IsInitialized())
		{
			result = m_StoreController.products.WithID(productID).metadata.localizedPriceString;
		}
		return result;
	}

	void OnApplicationPause(bool status) {
		// A false status means the app is resuming, so a store setup that failed or never finished
		// is retried then.
		if (!status) 
		{ 
			if (!IsInitialized()) 
			{ 
				InitializePurchasing(); 
			} 
		} 
	}

	public bool CanBuy(string productID)
	{
		if (IsInitialized())
		{
			Product product = m_StoreController.products.WithID(productID);
			if (product != null && product.availableToPurchase)
			{
				return true;
			}
		}
		return false;
	}
}

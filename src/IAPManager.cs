/*
 * Connects the game's purchase requests to the ProductManager on the same GameObject and passes
 * store results back to the game. Awake caches that ProductManager and sets the static instance.
 * OnEnable registers this object as observer for each consumable and non-consumable item and
 * subscribes to the store manager's events, and Start connects to the store. BuyProduct and
 * RestorePurchases show the optional loading object; the cancel, failure, success and restore-end
 * handlers hide it. A successful purchase is mapped back to an IAPs value and passed to the
 * serialized IAPGameImplementation with the restoring flag.
 */
using System;
using System.Linq;
using UnityEngine;
using JalvoVio.Internal.IAP;
using JalvoVio;
using Facebook.Unity;

public class IAPManager : MonoBehaviour, IProductEvents
{
	#region Singleton
	[SerializeField]
	private IAPGameImplementation iapGameImplementation;

	/// <summary>
	/// Assigned in Awake, so GetInstance returns null until this component has woken, and the last
	/// IAPManager to wake replaces any earlier one.
	/// </summary>
	private static IAPManager instance;
	private AdAdapter adAdapter;
	private GameObject loadingObject;
	/// <summary>
	/// True from RestorePurchases or the restore-started event until restore fails or finishes, and
	/// passed to OnIAPBought with each successful purchase in that window.
	/// </summary>
	private bool restoring = false;

	private ProductManager productManager;

	void Awake()
	{
		productManager = GetComponent<ProductManager>();
		instance = this;
	}

	void Start()
	{
		Initialize();
	}

	public static IAPManager GetInstance()
	{
		return instance;
	}
	#endregion

	public void SetLoadingObject(GameObject loadingObject)
	{
		this.loadingObject = loadingObject;
	}

	void OnEnable()
	{
		// Observers are registered per item name across both lists, and OnDisable walks the same
		// concatenation so each registration is undone.
		var subscriptions = productManager.m_consumable.Concat(productManager.m_nonConsumable);
		foreach (ProductModel.Item item in subscriptions)
		{
			productManager.AddObserver(this, item.name);
		}

		productManager.m_productStoreManager.OnConnectedToStoreEvent += OnConnectedToStore;
		productManager.m_productStoreManager.OnPurchaseCancelledEvent += OnPurchaseCancelled;
		productManager.m_productStoreManager.OnPurchaseSuccessfulEvent += OnPurchaseSuccessful;
		productManager.m_productStoreManager.OnRestoreTransactionsFailedEvent += OnRestoreTransactionsFailed;
		productManager.m_productStoreManager.OnRestoreTransactionsFinishedEvent += OnRestoreTransactionsFinished;
		productManager.m_productStoreManager.OnRestoreTransactionsStartedEvent += OnRestoreTransactionsStarted;
	}

	void OnDisable()
	{
		var subscriptions = productManager.m_consumable.Concat(productManager.m_nonConsumable);
		foreach (ProductModel.Item item in subscriptions)
		{
			productManager.RemoveObserver(this, item.name);
		}

		// IAP
		productManager.m_productStoreManager.OnConnectedToStoreEvent -= OnConnectedToStore;
		productManager.m_productStoreManager.OnPurchaseCancelledEvent -= OnPurchaseCancelled;
		productManager.m_productStoreManager.OnPurchaseSuccessfulEvent -= OnPurchaseSuccessful;
		productManager.m_productStoreManager.OnRestoreTransactionsFailedEvent -= OnRestoreTransactionsFailed;
		productManager.m_productStoreManager.OnRestoreTransactionsFinishedEvent -= OnRestoreTransactionsFinished;
		productManager.m_productStoreManager.OnRestoreTransactionsStartedEvent -= OnRestoreTransactionsStarted;
	}

	public void Initialize()
	{
		productManager.m_productStoreManager.ConnectToStore();
	}

	public void BuyProduct(IAPs product)
	{
		if (loadingObject != null)
		{
			loadingObject.SetActive(true);
		}

		// The enum name is the store item name, except WildHawk, which is requested as
		// PredatorFix; OnPurchaseSuccessful maps that name back.
		string iapName = product.ToString();
		if (product == IAPs.WildHawk)
			iapName = "PredatorFix";

		// An unknown name goes through OnPurchaseCancelled, so the loading object shown above is
		// hidden again.
		if (productManager.m_productStoreManager.m_storeItems.FirstOrDefault(v => v.name.Equals(iapName)) != null)
		{
			// The result comes back later through the subscribed store events, not as a return
			// value.
			productManager.RequestPurchase(iapName, E_Currency.Money , 0);
		}
		else
		{
			Debug.LogError(string.Format("IAP :{0} not exist in IAPManager list", iapName));
			this.OnPurchaseCancelled(string.Format("IAP :{0} not exist in IAPManager list", iapName));
		}
	}


	public void RestorePurchases()
	{
		// Set before the request, so any purchase callback during the restore sees true; only the
		// restore failed or finished handlers clear it.
		restoring = true;
		if (loadingObject != null)
		{
			loadingObject.SetActive(true);
		}
		productManager.RequestRestore();
	}

	private void OnConnectedToStore()
	{
		Debug.Log("OnConnectedToStore");
	}

	private void OnPurchaseCancelled(string reason)
	{
		if (loadingObject)
		{
			loadingObject.SetActive(false);
		}
	}

	public static System.Action OnPurchased = () => { };
	public void OnPurchaseSuccessful(StoreTransactionInfo storeTransactionInfo)
	{
		// Reverses the WildHawk-to-PredatorFix renaming done in BuyProduct before the enum lookup
		// below.
		if (storeTransactionInfo.productName != null)
		{
			if (storeTransactionInfo.productName.Equals("PredatorFix"))
			{
				storeTransactionInfo.productName = "WildHawk";
			}
		}
		else
		{
			Debug.LogWarning("IAP NAME NULL!. (if WILDHAWK - developmnet bug)::" + storeTransactionInfo.productIdentifier);
		}

		Debug.Log("OnPurchaseSuccessful productIdentifier:" + storeTransactionInfo.productIdentifier);
		Debug.Log("OnPurchaseSuccessful transactionIdentifier:" + storeTransactionInfo.transactionIdentifier);

		if(loadingObject != null)
		{
			loadingObject.SetActive(false);
		}

		// Enum.IsDefined with a string needs the exact, case-sensitive member name, so any store
		// name that is not an IAPs member is only logged and the game is not notified.
		if (storeTransactionInfo.productName != null && Enum.IsDefined(typeof(IAPs), storeTransactionInfo.productName))
		{
			iapGameImplementation.OnIAPBought((IAPs)Enum.Parse(typeof(IAPs), storeTransactionInfo.productName), restoring);
		}
		else
		{
			Debug.LogError(string.Format("IAP :{0} not exist in IAPManager list ", storeTransactionInfo.productIdentifier));
		}

		// Raised on every success callback, even when the product was not recognized above; the
		// empty default delegate lets the call run with no subscribers.
		OnPurchased();
	}

	public void OnRestoreTransactionsStarted()
	{
		restoring = true;
	}

	public void OnRestoreTransactionsFailed(string reason)
	{
		restoring = false;
		if (loadingObject)
		{
			loadingObject.SetActive(false);
		}
	}

	public void OnRestoreTransactionsFinished()
	{
		restoring = false;
		if (loadingObject)
		{
			loadingObject.SetActive(false);
		}
	}

	public void OnLeveledMaxLevelAchieved()
	{
	}

	public void OnPurchaseFailed(ProductInfo prodInfo, E_FailReason reason)
	{
		if (loadingObject)
		{
			loadingObject.SetActive(false);
		}
	}   

	public void OnProductUpdated(ProductInfo prodInfo, E_UpdateReason reason)
	{
	}

	[Serializable]
	private class IAPProduct
	{
		public IAPs iap;
		public string name;
	}
}

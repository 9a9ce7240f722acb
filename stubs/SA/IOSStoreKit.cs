// Stands in for Stan's Assets iOS StoreKit (SA.IOSNative.StoreKit): compiles only; the game runs as Android, where StoreKit does not exist.
using System;
using SA.Common.Models;

namespace SA.IOSNative.StoreKit
{
	public enum PurchaseState
	{
		Purchased,
		Restored
	}

	public enum TransactionErrorCode
	{
		Unknown,
		UserDataSucesfullyRestored
	}

	public class PurchaseResult : Result
	{
		public PurchaseState State;
		public TransactionErrorCode TransactionErrorCode;
		public string ProductIdentifier;
		public string TransactionIdentifier;
		public string Receipt;
	}

	public class RestoreResult : Result
	{
		public TransactionErrorCode TransactionErrorCode;
	}

	public class PaymentManager : SA.Common.Pattern.Singleton<PaymentManager>
	{
		public static event Action<PurchaseResult> OnTransactionComplete;
		public static event Action<Result> OnStoreKitInitComplete;
		public static event Action<RestoreResult> OnRestoreComplete;
		public static event Action<string> OnTransactionStarted;
		public static event Action OnRestoreStarted;

		/// <summary>
		/// Fixed false here; the plugin sets it once LoadStore finishes.
		/// </summary>
		public bool IsStoreLoaded { get { return false; } }

		/// <summary>
		/// These methods throw instead of calling StoreKit, so none of the events fire.
		/// </summary>
		public void AddProductId(string productId)
		{
			throw NotOnAndroid();
		}

		public void LoadStore(bool forceLoad)
		{
			throw NotOnAndroid();
		}

		public void BuyProduct(string productId)
		{
			throw NotOnAndroid();
		}

		public void RestorePurchases()
		{
			throw NotOnAndroid();
		}

		private static PlatformNotSupportedException NotOnAndroid()
		{
			return new PlatformNotSupportedException("StoreKit exists only on iOS");
		}
	}
}

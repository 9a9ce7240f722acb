// Stands in for Stan's Assets Android in-app billing (AndroidInAppPurchaseManager, AN_InAppClient, AndroidInventory, GooglePurchaseTemplate, BillingResult).
using System;
using System.Collections.Generic;
using UnityEngine;

public class GooglePurchaseTemplate
{
	public string SKU;
	public string Token;
	public string Signature;
	public string OriginalJson;
}

/// <summary>Response codes are Google Play billing's: 0 OK, 1 user canceled, 4 item unavailable, 7 already owned, 8 not owned, -1 disconnected.</summary>
public class BillingResult
{
	public int Response { get; private set; }
	public string Message { get; private set; }
	public GooglePurchaseTemplate Purchase { get; private set; }
	public bool IsSuccess { get { return Response == 0; } }

	public BillingResult(int response, string message, GooglePurchaseTemplate purchase = null)
	{
		Response = response;
		Message = message;
		Purchase = purchase;
	}
}

public class AndroidInventory
{
	public List<GooglePurchaseTemplate> Purchases { get; } = new List<GooglePurchaseTemplate>();

	public GooglePurchaseTemplate GetPurchaseDetails(string SKU)
	{
		return Purchases.Find(p => p.SKU == SKU);
	}
}

public interface AN_InAppClient
{
	bool IsConnected { get; }
	AndroidInventory Inventory { get; }
	void AddProduct(string SKU);
	void Connect();
	void RetrieveProducDetails();
	void Purchase(string SKU);
	void Consume(string SKU);
}

/// <summary>
/// Billing without a paying user: connecting succeeds, nothing is owned, every purchase is canceled by the user.
/// Answers arrive on the next frame through the static Action* events.
/// </summary>
public class AndroidInAppPurchaseManager : SA.Common.Pattern.Singleton<AndroidInAppPurchaseManager>, AN_InAppClient
{
	public static event Action<BillingResult> ActionBillingSetupFinished;
	public static event Action<BillingResult> ActionRetrieveProducsFinished;
	public static event Action<BillingResult> ActionProductPurchased;
	public static event Action<BillingResult> ActionProductConsumed;

	/// <summary>
	/// Test hook, null by default: asked with the SKU of a purchase that could be made; its answer is passed on as it is.
	/// While null (as every start leaves it) the user cancels every purchase. Nothing in the game or launcher sets it.
	/// </summary>
	public Func<string, BillingResult> PaymentResponder;

	private readonly List<string> products = new List<string>();

	public static AN_InAppClient Client { get { return Instance; } }
	public bool IsConnected { get; private set; }
	public AndroidInventory Inventory { get; } = new AndroidInventory();

	public void AddProduct(string SKU)
	{
		if (!products.Contains(SKU))
			products.Add(SKU);
	}

	public void Connect()
	{
		IsConnected = true;
		Answer(() => ActionBillingSetupFinished, new BillingResult(0, "Setup successful."));
	}

	public void RetrieveProducDetails()
	{
		Answer(() => ActionRetrieveProducsFinished, IsConnected ? new BillingResult(0, "Inventory refreshed.") : Disconnected());
	}

	public void Purchase(string SKU)
	{
		GooglePurchaseTemplate purchase = new GooglePurchaseTemplate { SKU = SKU };
		BillingResult result;
		if (!IsConnected)
			result = Disconnected();
		else if (!products.Contains(SKU))
			result = new BillingResult(4, "Item unavailable.", purchase);
		else if (Inventory.GetPurchaseDetails(SKU) != null)
			result = new BillingResult(7, "Item already owned.", purchase);
		else if (PaymentResponder == null)
			result = new BillingResult(1, "User canceled.", purchase);
		else
			result = PaymentResponder(SKU);
		EngineHost.Print("Purchase " + SKU + ": " + result.Message);
		Answer(() => ActionProductPurchased, result);
	}

	public void Consume(string SKU)
	{
		GooglePurchaseTemplate owned = Inventory.GetPurchaseDetails(SKU);
		if (owned != null)
			Inventory.Purchases.Remove(owned);
		Answer(() => ActionProductConsumed, owned != null ? new BillingResult(0, "Consumed.", owned) : new BillingResult(8, "Item not owned.", new GooglePurchaseTemplate { SKU = SKU }));
	}

	private static BillingResult Disconnected()
	{
		return new BillingResult(-1, "Billing service disconnected.");
	}
}

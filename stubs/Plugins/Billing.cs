// Stands in for Prime31's combo billing (IAP, IAPProduct, GoogleIABManager): products come from StoreListing.json; every purchase answers unpaid unless a test allowed one.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

public class IAPProduct
{
	public string productId { get; set; }
	public string title { get; set; }
	public string price { get; set; }

	public override string ToString() { return productId + " " + title + " " + price; }
}

public static class GoogleIABManager
{
	public static event Action billingSupportedEvent;

	internal static void RaiseBillingSupported() { if(billingSupportedEvent != null) billingSupportedEvent(); }
}

public static class IAP
{
	static bool _AllowNext;

	// Test hook: only a test's own call lets the next purchase pay, once.
	public static void AllowNextPurchaseForTest() { _AllowNext = true; }

	public static void init(string androidPublicKey, string unused)
	{
		GoogleIABManager.RaiseBillingSupported();
	}

	public static void requestProductData(string[] iosProductIds, string[] androidSkus, Action<List<IAPProduct>> completionHandler, Action<bool, string, string> purchaseHandler, Action restoreHandler)
	{
		string json = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "StoreListing.json"));
		List<IAPProduct> listing = JsonSerializer.Deserialize<List<IAPProduct>>(json);
		completionHandler(listing.Where(p => androidSkus.Contains(p.productId)).ToList());
	}

	public static void purchaseConsumableProduct(string productId, Action<bool, string, string> completionHandler)
	{
		bool paid = _AllowNext;
		_AllowNext = false;
		Console.WriteLine("IAP: purchase " + productId + (paid ? " paid" : " unpaid"));
		completionHandler(paid, productId, paid ? null : "unpaid");
	}
}

/*
 * Wraps Google Play in-app billing for five consumable coin packs and exposes the results as C#
 * events. Init registers for the billing-supported callback, and once billing is ready
 * UpdateProductList asks the store for the product details. productListReceived caches those
 * details for GetProduct. Purchase looks up the store id for an enum value, and purchaseEvent
 * reports the USD price to analytics and maps the store id back to the enum for PurchaseEvent
 * subscribers.
 */
using System;
using System.Linq;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Cloud.Analytics;

public class CInApps : MonoBehaviour
{
	public TextAsset _WP8TestListing;

	public event Action<bool> GetProductListEvent;
	/// <summary>
	/// Carries the purchased product on success, or null on failure.
	/// </summary>
	public event Action<Products?> PurchaseEvent;
	public event Action<bool> RestoreTransactionsEvent;

	public enum Products
	{
		Coins1 = 0,
		Coins2,
		Coins3,
		Coins4,
		Coins5
	}

	/// <summary>
	/// Enum-to-store-id map; ProductsDict below is its exact inverse, and the two must be edited
	/// together.
	/// </summary>
	private Dictionary<Products, String> ProductIdentifiers = new Dictionary<Products, string>
	{
		{Products.Coins1, "com.lannetra.iconicfunways.purchase1" },
		{Products.Coins2, "com.lannetra.iconicfunways.purchase2" },
		{Products.Coins3, "com.lannetra.iconicfunways.purchase3" },
		{Products.Coins4, "com.lannetra.iconicfunways.purchase4" },
		{Products.Coins5, "com.lannetra.iconicfunways.purchase5" }
	};

	private Dictionary<String, Products> ProductsDict = new Dictionary<string, Products>
	{
		{"com.lannetra.iconicfunways.purchase1", Products.Coins1},
		{"com.lannetra.iconicfunways.purchase2", Products.Coins2},
		{"com.lannetra.iconicfunways.purchase3", Products.Coins3},
		{"com.lannetra.iconicfunways.purchase4", Products.Coins4},
		{"com.lannetra.iconicfunways.purchase5", Products.Coins5},
	};

	private Dictionary<string, IAPProduct> _productList;

	public void Init()
	{
		// Subscribed before IAP.init so that the readiness callback cannot be missed.
		GoogleIABManager.billingSupportedEvent += onInitSuccess;

        string base64EncodedPublicKey = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";

		IAP.init(base64EncodedPublicKey, null);
	}

	/// <summary>
	/// Runs once: it unsubscribes itself, so a later billing-supported notification does not
	/// request the list again.
	/// </summary>
	void onInitSuccess()
	{
		Debug.Log("Google Billing initialized");
		UpdateProductList();

		GoogleIABManager.billingSupportedEvent -= onInitSuccess;
	}

	void productListReceived (List<IAPProduct> productList)
	{
		if (productList != null && productList.Count > 0) {
			Debug.Log ("Product list received");

			if(productList.Count!=ProductIdentifiers.Count)
				Debug.LogWarning("InApps: Returned product list does not contain all products asked for!");

			// Keyed by the store's product id; ToDictionary throws if the store returns the same
			// id twice.
			_productList = productList.ToDictionary (p => p.productId);

			if (GetProductListEvent != null)
				GetProductListEvent (true);
		} else {
			Debug.LogWarning ("InApps: Product list returned empty!");

			if (GetProductListEvent != null)
				GetProductListEvent (false);
		}
	}

	public void Purchase(Products product)
	{
		String productID = null;
		Debug.Log ("InApps: Initializing purchase of " + product);
		// Every enum value has an entry, so the lookup fails only if the map and the enum drift
		// apart, and then nothing is purchased and no event fires.
		if(ProductIdentifiers.TryGetValue(product, out productID))
            IAP.purchaseConsumableProduct (productID, purchaseEvent);
	}

	public void purchaseEvent(bool success , string productId, string error)
	{
		if(success)
		{
			Debug.Log("InApps: Purchase completed successfuly: " + productId);

            // Each known id is reported to analytics with its USD price, whether or not anyone
            // subscribes to PurchaseEvent.
            if (productId == "com.lannetra.iconicfunways.purchase1")
			    UnityAnalytics.Transaction(productId, (decimal)00.99, "USD", null, null);
		    if (productId == "com.lannetra.iconicfunways.purchase2")
			    UnityAnalytics.Transaction(productId, (decimal)01.99, "USD", null, null);
		    if (productId == "com.lannetra.iconicfunways.purchase3")
			    UnityAnalytics.Transaction(productId, (decimal)04.99, "USD", null, null);
		    if (productId == "com.lannetra.iconicfunways.purchase4")
			    UnityAnalytics.Transaction(productId, (decimal)09.99, "USD", null, null);
		    if (productId == "com.lannetra.iconicfunways.purchase5")
			    UnityAnalytics.Transaction(productId, (decimal)19.99, "USD", null, null);

			if(PurchaseEvent != null)
			{
				// A successful purchase whose id is unknown raises no event at all, so listeners
				// waiting on PurchaseEvent would not hear back.
				if(ProductsDict.ContainsKey(productId))
				{
					Products purchasedProduct = ProductsDict[productId];
					PurchaseEvent(purchasedProduct);
				}
				else
				{
					Debug.LogError("Purchased item's identifier doesn't match any product enumeration!");
				} 
			}
		}
		else
		{
			Debug.LogError("InApps: Purchase failed with error: " + error);
			if(PurchaseEvent != null)
				PurchaseEvent(null);
		}
	}

	/// <summary>
	/// Returns null until the product list has arrived, or when the store left this product out of
	/// its reply.
	/// </summary>
	public IAPProduct GetProduct(Products productEnum)
	{
		IAPProduct product;
		if (ProductIdentifiers.ContainsKey (productEnum)
			&& _productList != null
			&& _productList.TryGetValue (ProductIdentifiers [productEnum], out product))
			return product;

		return null;
	}

	public void UpdateProductList()
	{
		String[] ProductIdList = new string[ProductIdentifiers.Count];
		// Dictionary.Values gives the ids in the dictionary's enumeration order, which is the
		// order sent to the store.
		ProductIdentifiers.Values.CopyTo(ProductIdList, 0);

		Debug.Log ("Requesting Google Play Products");
        // purchaseEvent is also passed here, so results delivered through this request reach the
        // same handler as Purchase.
        IAP.requestProductData(null, ProductIdList, productListReceived, purchaseEvent, null);
	}
}

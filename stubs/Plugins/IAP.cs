// Stands in for the IAP plugin (the store): nothing is paid for, so purchases fail and nothing is owned,
// unless a test grants a product with grantForTest.
using System;
using System.Collections.Generic;

public static class IAP {
	static readonly List<string> granted = new List<string>();

	public static List<IAPProduct> androidPurchasedItems = new List<IAPProduct>();

	public static void init(string androidPublicKey){
		granted.Clear();
		androidPurchasedItems = new List<IAPProduct>();
	}

	public static void requestProductData(string[] iosProductIdentifiers, string[] androidSkus, Action<List<IAPProduct>> completionHandler){
		List<IAPProduct> products = new List<IAPProduct>();
		foreach (string sku in androidSkus)
			products.Add(new IAPProduct { productId = sku });
		completionHandler(products);
	}

	public static void purchaseNonconsumableProduct(string productId, Action<bool, string> completionHandler){
		if (granted.Contains(productId))
			completionHandler(true, null);
		else
			completionHandler(false, "Payment not completed");
	}

	// Test-only: the store treats productId as paid for and owned, until the next init.
	public static void grantForTest(string productId){
		granted.Add(productId);
		androidPurchasedItems.Add(new IAPProduct { productId = productId });
	}
}

// Stand-in of the StoreKit phone plugin (not its code). It answers unpaid: payments cannot be made,
// no product arrives and no purchase completes. Only a test's own call sets paymentsAllowed.
using System.Collections.Generic;

public class StoreKitProduct
{
	public string productIdentifier;
}

public class StoreKitBinding
{
	/// <summary>False: the store answers unpaid. Only a test sets it.</summary>
	public static bool paymentsAllowed;

	/// <summary>What was asked of the store, in order.</summary>
	public static readonly List<string> calls = new List<string>();

	public static bool canMakePayments() { return paymentsAllowed; }

	public static void requestProductData(string productIdentifier) { calls.Add("requestProductData " + productIdentifier); }

	public static void purchaseProduct(string productIdentifier, int quantity) { calls.Add("purchaseProduct " + productIdentifier + " " + quantity); }
}

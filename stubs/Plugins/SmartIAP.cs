// Stand-in for the billing plugin: there is no store here, so every purchase answers unpaid and
// none is ever reported as made.
using UnityEngine;

public class SmartIAP
{
	static readonly SmartIAP instance = new SmartIAP();
	public static SmartIAP Instance() => instance;

	public void Purchase(string sku) => Debug.Log("Store: purchase of " + sku + " did not go through (no store, unpaid)");
}

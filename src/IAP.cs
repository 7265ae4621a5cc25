/*
 * Starts the remove-ads purchase. On a matching purchase callback it turns off the ads setting and
 * disables ads.
 */
using UnityEngine;

public class IAP : MonoBehaviour {
	void Start () 
	{

	}
	
	void Update ()
	{
	
	}

	static public void PurchaseRemoveAds ()
	{
		SmartIAP.Instance().Purchase("remove_ads");
		Debug.Log ("Trying To Purchase Remove Ads");
	}

	static public void OnPurchased(string sku)
	{
		if (sku.Equals("remove_ads"))
		{
			GameSettings.SetEnabled(GameSettings.strAds, false);
			ADS.DisableAds();
			Debug.Log ("Purchased Remove Ads");
		}
	}
}

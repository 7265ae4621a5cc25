// Stand-in for the ads plugin: there are no ads here. It keeps what it was told and logs each call.
using UnityEngine;

public class AdmobAd
{
	static readonly AdmobAd instance = new AdmobAd();
	public static AdmobAd Instance() => instance;

	public bool BannerShown { get; private set; }
	public int InterstitialsShown { get; private set; }

	public void ShowBannerAd() { BannerShown = true; Debug.Log("Ads: banner shown"); }
	public void ShowInterstitialAd() { InterstitialsShown++; Debug.Log("Ads: interstitial shown (" + InterstitialsShown + " so far)"); }
	public void DisableAd() { BannerShown = false; Debug.Log("Ads: banner hidden, ads disabled"); }
}

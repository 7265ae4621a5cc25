/*
 * Static wrappers that show banner or interstitial ads only while GameSettings.EnabledAds()
 * allows, and disable ads unconditionally.
 */
using UnityEngine;
public class ADS : MonoBehaviour
{
	static public void ShowBanner()
	{
		if (GameSettings.EnabledAds())
		{
			AdmobAd.Instance().ShowBannerAd();
		}
	}

	static public void ShowInterstitial()
	{
		if (GameSettings.EnabledAds())
		{
			AdmobAd.Instance().ShowInterstitialAd();
		}
	}

	static public void DisableAds()
	{
		AdmobAd.Instance().DisableAd();
	}
}

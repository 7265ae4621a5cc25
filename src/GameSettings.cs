/*
 * Keeps toggles and a lighting state as PlayerPrefs integers and applies them to the main light,
 * the holder image and the audio listener. Awake sets the static Instance first, because the
 * Update methods read its MainLight and Holder. Each frame it also blocks game input and shows the
 * holder while any of the three menus is visible.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameSettings : MonoBehaviour
{
	public Light MainLight;
	public GameObject Holder;
	public static GameSettings Instance;

	/// <summary>
	/// PlayerPrefs keys that the getters and setters below use to look up each setting.
	/// </summary>
	public static string strDay = "AlSkDjFh";
	public static string strShadow = "QhWjEkRl";
	public static string strSound = "ShDjFkGl";
	public static string strAds = "WvEbRnTm";

	/// <summary>
	/// Each toggle defaults to 1, so a key that was never saved counts as enabled.
	/// </summary>
	public static bool EnabledShadows()
	{
		return GetEnabled(strShadow, 1);
	}

	public static bool EnabledSounds()
	{
		return GetEnabled(strSound, 1);
	}

	public static bool EnabledAds()
	{
		return GetEnabled(strAds, 1);
	}

	public static bool GetEnabled(string str, int defaultValue)
	{
		// Only a stored 1 counts as enabled; any other stored number reads as false.
		return PlayerPrefs.GetInt(str, defaultValue) == 1 ? true : false;
	}

	public static void SetEnabled(string str, bool enabled)
	{
		PlayerPrefs.SetInt(str, enabled == true ? 1 : 0);
	}

	public static int GetValue(string str, int defaultValue)
	{
		return PlayerPrefs.GetInt(str, defaultValue);
	}

	public static void SetValue(string str, int value)
	{
		PlayerPrefs.SetInt(str, value);
	}

	public static void UpdateShadow()
	{
		if(EnabledShadows())
		{
			Instance.MainLight.shadows = UnityEngine.LightShadows.Soft;
		}
		else
		{
			Instance.MainLight.shadows = UnityEngine.LightShadows.None;
		}
	}

	public static void UpdateDayNight()
	{
		// A key that was never saved gives state 1; a stored value other than 0, 1 or 2 leaves the
		// light and the holder unchanged.
		int state = GetValue(strDay, 1);

		if(state == 0)
		{
			Instance.MainLight.color = Color255(255, 244, 214, 255);
			Instance.MainLight.intensity = 0.51f;
			Instance.Holder.GetComponent<Image>().color = Color255(255, 255, 255, 50);
		}
		if(state == 1)
		{
			Instance.MainLight.color = Color255(255, 196, 33, 255);
			Instance.MainLight.intensity = 0.6f;
			Instance.Holder.GetComponent<Image>().color = Color255(255, 188, 0, 50);
		}
		if(state == 2)
		{
			Instance.MainLight.color = Color255(83, 107, 255, 255);
			Instance.MainLight.intensity = 0.82f;
			Instance.Holder.GetComponent<Image>().color = Color255(0, 0, 0, 50);
		}
	}

	public static Color Color255(int r, int g, int b, int a)
	{
		// Maps 0–255 channels onto Unity's 0–1 range, e.g. an alpha of 50 becomes about 0.196.
		return new Color(r/255f, g/255f, b/255f, a/255f);
	}

	public static void UpdateSound()
	{
		// Pauses all audio while sounds are disabled.
		AudioListener.pause = !EnabledSounds();
	}

	public void Update()
	{
		GameManager.EnabledInput = !(MenuUI.Visible || HomeUI.Visible || GameOverUI.Visible);
		Holder.SetActive(MenuUI.Visible || HomeUI.Visible || GameOverUI.Visible);
	}

	public void Awake()
	{
		Instance = this;
		UpdateShadow();
		UpdateDayNight();
		UpdateSound();
	}
}

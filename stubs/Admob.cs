// Stand-in for the ad plug-in: no network; the banner keeps whether it is shown, its margins and its
// rules, and showing an interstitial raises OnAdOpened.
using System;
using UnityEngine;

public class AdmobVNTIS : MonoBehaviour
{
	public enum Rules { ALIGN_PARENT_BOTTOM, ALIGN_PARENT_TOP, ALIGN_PARENT_LEFT, ALIGN_PARENT_RIGHT, CENTER_HORIZONTAL, CENTER_VERTICAL, CENTER_IN_PARENT }

	static AdmobVNTIS _instance;

	public bool BannerShown { get; private set; }
	public Vector2 Margins { get; private set; }
	public Rules[] CurrentRules { get; private set; } = new Rules[0];

	void Awake() { _instance = this; }

	public static AdmobVNTIS _get() { return _instance; }
	public static void _showBanner() { if (_instance) _instance.BannerShown = true; }
	public static void _hideBanner() { if (_instance) _instance.BannerShown = false; }

	public void setMargins(float x, float y) { Margins = new Vector2(x, y); }
	public void setRules(Rules[] rules, int count)
	{
		CurrentRules = new Rules[count];
		Array.Copy(rules, CurrentRules, count);
	}
}

public class AdmobVNTIS_Interstitial : MonoBehaviour
{
	static AdmobVNTIS_Interstitial _instance;

	public event Action OnAdOpened;

	void Awake() { _instance = this; }

	public static AdmobVNTIS_Interstitial _get() { return _instance; }
	public static void _showInterstitialImmediately()
	{
		if (_instance && _instance.OnAdOpened != null) _instance.OnAdOpened();
	}
}

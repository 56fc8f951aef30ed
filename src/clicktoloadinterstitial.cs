/*
 * Subscribes at Start to the interstitial's OnAdOpened event, so a long toast appears when the ad
 * opens. A click shows the interstitial immediately.
 */
using UnityEngine;

public class clicktoloadinterstitial : MonoBehaviour 
{
	void Start ()
	{
		AdmobVNTIS_Interstitial admobInt = AdmobVNTIS_Interstitial._get ();

		//listen to callback
		if (admobInt != null)
		{
			//callback onAdOpened
			admobInt.OnAdOpened	+= callThisMethodWhenAdOpened;
		}
	}

	void OnMouseDown ()
	{
		AdmobVNTIS_Interstitial._showInterstitialImmediately ();
	}

	//callback method
	void callThisMethodWhenAdOpened ()
	{
		Toast.showText ("this text show when AdOpened", Toast.LENGTH_LONG);
	}
}

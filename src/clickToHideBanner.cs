/*
 * On a click on this object's collider, hides the banner and shows a toast.
 */
using UnityEngine;

public class clickToHideBanner : MonoBehaviour 
{
	void OnMouseDown ()
	{
		AdmobVNTIS._hideBanner ();
		Toast.showText("You've just clicked hideBanner", Toast.LENGTH_SHORT );
	}
}

/*
 * On click, if an AdmobVNTIS instance exists, sets both margins to 0.3 and shows a toast.
 */
using UnityEngine;

public class clickToShowMargin : MonoBehaviour 
{
	
	void OnMouseDown ()
	{
		AdmobVNTIS admobVNTIS = AdmobVNTIS._get ();
		if( admobVNTIS != null ) 
		{
			admobVNTIS.setMargins( .3f, .3f );
			Toast.showText("You've just clicked margin", Toast.LENGTH_SHORT );
		}
	}
}

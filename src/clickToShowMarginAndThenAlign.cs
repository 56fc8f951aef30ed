/*
 * On click, if an AdmobVNTIS instance exists, sets margins of 0.1 and 0, aligns the banner to the
 * bottom with one rule, and shows a toast.
 */
using UnityEngine;

public class clickToShowMarginAndThenAlign : MonoBehaviour 
{
	
	void OnMouseDown ()
	{
		AdmobVNTIS admobVNTIS = AdmobVNTIS._get ();
		if( admobVNTIS != null ) 
		{
			//set margin first
			admobVNTIS.setMargins( .1f, .0f );
			//after margin then align bottom
			admobVNTIS.setRules( new AdmobVNTIS.Rules[]{AdmobVNTIS.Rules.ALIGN_PARENT_BOTTOM}, 1 );
			Toast.showText("You've just clicked margin&align", Toast.LENGTH_SHORT );
		}
	}
}

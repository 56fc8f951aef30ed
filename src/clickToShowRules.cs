/*
 * On click, if an AdmobVNTIS instance exists, applies two banner layout rules and shows a toast.
 */
using UnityEngine;

public class clickToShowRules : MonoBehaviour 
{
	
	void OnMouseDown ()
	{
		AdmobVNTIS admobVNTIS = AdmobVNTIS._get ();
		if( admobVNTIS != null ) 
		{
			// The count, 2, equals the length of the rules array.
			admobVNTIS.setRules( 
			                    new AdmobVNTIS.Rules[]{ 
									AdmobVNTIS.Rules.ALIGN_PARENT_LEFT , 
									AdmobVNTIS.Rules.CENTER_VERTICAL },
			                    2);
				
			Toast.showText("You've just clicked rules", Toast.LENGTH_SHORT );
		}
	}
}

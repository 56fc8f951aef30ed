using UnityEngine;  
  
/// <summary>  
/// Shows a java Toast.  OpenGL is on the upper, Toast must be display in a high level
/// </summary>  
public class Toast
{  
	/// <summary>
	/// Duration codes passed unchanged to the Java constructor.
	/// </summary>
	public static int LENGTH_SHORT = 0;
	public static int LENGTH_LONG = 1;

	public static void showText( string message , int duration )
	{
		// Only the Java constructor runs here; the created object is never used afterwards.
		new AndroidJavaObject("admob.admob", message, duration );  
	}
}

/*
 * Opens the stored URL when called, and skips a null or empty one.
 */
using UnityEngine;

public class URLButton : MonoBehaviour
{
	public string URL = null;
	
	public void GoToURL()
	{
		if(!string.IsNullOrEmpty(URL))
			Application.OpenURL(URL);
	}
}

/*
 * Opens the configured url through Unity when a UI event calls OpenUrl.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonUrl : MonoBehaviour 
{
	public string url;

	public void OpenUrl()
	{
		Application.OpenURL(url);
	}
}

/*
 * Opens the inspector-set URL through the platform's default handler when OpenURL is called.
 */
using UnityEngine;

public class OpenUrl : MonoBehaviour 
{
	public string url;
	
	public void OpenURL()
	{
        Application.OpenURL(url);
	}
}

using UnityEngine;

/// <summary>
/// Opens the game's page in the app store.
/// </summary>
public class OpenAppPage : MonoBehaviour {
	public string appPageUrl = "market://details?id=com.example.idlegame";

	public void Open() {
		Application.OpenURL(appPageUrl);
	}
}

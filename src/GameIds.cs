using UnityEngine;

// Stores your game IDs for the supported ad networks
public class GameIds : MonoBehaviour {

	// Unity Ads game IDs
	public const string AndroidGameIDforUnityAds = "YOUR_UNITY_ADS_ANDROID_GAME_ID";
	public const string IOsGameIDforUnityAds = "YOUR_UNITY_ADS_IOS_GAME_ID";

	// Android AdColony game IDs
	public const string ADC_ARBITARY_APP_VERSION_DROID = "version:1.0,store:google";
	public const string	ADC_APP_ID_DROID = "YOUR_ADC_ANDROID_APP_ID";
	public const string	ADC_ZONE_ID_DROID = "YOUR_ADC_ANDROID_ZONE_ID";

	// iOS AdColony game IDs
	public const string ADC_ARBITARY_APP_VERSION_IOS = "version:1.0,store:ios";
	public const string	ADC_APP_ID_IOS = "YOUR_ADC_IOS_APP_ID";
	public const string	ADC_ZONE_ID_IOS = "YOUR_ADC_IOS_ZONE_ID";
}

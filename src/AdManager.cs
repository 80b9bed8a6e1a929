using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Advertisements;


public class ADCVideoZone {
	public ADCVideoZoneType	zoneType;
	public string		zoneId          = string.Empty;


	//--- Instance Methods ---

	public ADCVideoZone (string newZoneId, ADCVideoZoneType newVideoZoneType) {
		this.zoneId   = newZoneId;
		this.zoneType = newVideoZoneType;
	}

}


public class AdManager : MonoBehaviour {
	
	
	/// <summary>
	/// When this is unchecked, the Unity Ads and AdColony calls are skipped entirely.
	/// </summary>
	[Tooltip("For testing only, if not checked then the ShowVideoAd() allways return with Success event")]
	public bool useAds;
	public delegate void OnVideoAdSuccess();
	public static event OnVideoAdSuccess onVideoAdSuccess = delegate {};
	
	public delegate void OnVideoAdSkipped();
	public static event OnVideoAdSkipped onVideoAdSkipped = delegate {};
	
	public delegate void OnVideoAdError();
	public static event OnVideoAdError onVideoAdError = delegate {};

	private const string zoneIdForFunctionCall = "rewardedVideoZone";

	// Debug level
	[Tooltip("Debug level from Advertisement class")]
	public Advertisement.DebugLevel debugLevel;
	
	// Ad Colony variables
	private string adColonyZoneID;
	
	// Unity ads test mode
	[Tooltip("Advertisement Class testMode variable")]
	public bool TestMode;
	
	// singleton adManager
	private static	AdManager	_instance;
	
	/// <summary>
	/// singleton instance initializer with automatic creation.
	/// </summary>
	public static     AdManager		instance{
		// This is a lookup, not a creation. It returns null when no AdManager is in the scene, and
		// it caches the first one found.
		get{
			if( _instance == null ) {
				_instance = FindObjectOfType<AdManager>();
			}
			return _instance;
		}
	}
	
	
	private void Awake() {
		BindWithModel();
		BindWithUI();
	}
	
	private void BindWithModel() {
		InitializeUnityAds();
		InitializeAdColony();
	}
	
	private void BindWithUI() {
	}


    /// <summary>
    /// Players who turned ads off in the inspector or paid to remove them get the success event at
    /// once, so rewards are granted without any ad being shown.
    /// </summary>
    public void ShowVideoAd(string zoneId = zoneIdForFunctionCall)
    {
        if (!useAds || InAppPurchaseEventHandler.no_Ads)
        {
            onVideoAdSuccess();
            return;
        }

        // Unity Ads is tried first; AdColony is only tried when this zone has nothing ready. If
        // neither has a video, the error event fires.
        if (Advertisement.IsReady(zoneId))
        {
            Advertisement.Show(zoneId, new ShowOptions
            {
                resultCallback = result =>
                {
                    FireEvent(result);
                }
            });
        }
            
        else if( !PlayAVideo( adColonyZoneID ) ) { onVideoAdError(); }
    }

    /// <summary>
    /// The names here are only labels and are not used as zone ids by this class.
    /// </summary>
    public enum VideoZoneID {                 // BE CAREFUL MAKE SURE TO SET THIS ENUM IN THE INSPECTOR TO MATCH THE ENUM IN THIS SCRIPT, second listing is zone name from unity administration page
        defaultZone,                    // defaultZone – "video"
		rewardedVideoZone,              // rewardedVideoZone – "rewardedVideo"
	};


	private void InitializeUnityAds() {
		
		Advertisement.debugLevel = debugLevel;
		
		if ( Advertisement.isSupported ) {
			gameId = "UNITY_ADS_GAME_ID";
			Advertisement.Initialize(gameId, TestMode);
		}
		else {
		}
		

	}
	
	/// <summary>
	/// Maps a Unity Ads result to exactly one static event. Any result not named here counts as an
	/// error.
	/// </summary>
	private void FireEvent( ShowResult result ) {
	switch (result)
        {
            case ShowResult.Failed:
                onVideoAdError();
                break;
            case ShowResult.Finished:
                onVideoAdSuccess();
                break;
            case ShowResult.Skipped:
                onVideoAdSkipped();
                break;
            default:
                onVideoAdError();
                break;
        }
	}

	private void InitializeAdColony() {		
		// The handler is set before Configure, so AdColony's finish callback is wired up before
		// any video can play.
		AdColony.OnVideoFinished = OnVideoFinished;
		
		string appVersion     = string.Empty;
		string appID          = string.Empty; 
		adColonyZoneID        = string.Empty;
        
		appVersion     = "version:1.0,store:google";
		appID = "ADCOLONY_APP_ID";
		
        adColonyZoneID = "ADCOLONY_ZONE_ID";
		
		
		AdColony.Configure(appVersion, appID, new string[] { adColonyZoneID });
	}
	
	private string gameId;

	public bool PlayAVideo(string zoneID = "") {
		
		if ( AdColony.IsVideoAvailable(zoneID) ) {
			// Time is stopped while the AdColony video plays. OnVideoFinished sets it back to 1 on
			// both paths, so any earlier time scale is lost.
			Time.timeScale = 0;
			AdColony.ShowVideoAd(zoneID);
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Both outcomes restore normal time before raising the event, so listeners run with time
	/// already running again.
	/// </summary>
	private void OnVideoFinished(bool ad_was_shown) {
		if ( ad_was_shown) {
			Time.timeScale = 1;
			onVideoAdSuccess();
		}
		else {
			Time.timeScale = 1;
			onVideoAdError();
		}

	}

	/// <summary>
	/// The Unity Ads zone can be chosen by the caller, but AdColony always uses the one configured
	/// zone. This matches the fallback order in ShowVideoAd.
	/// </summary>
	public bool CanIGetAds(string unityAdsZoneId = zoneIdForFunctionCall) {
        return Advertisement.IsReady(unityAdsZoneId)                    // if unity ads are ready
            || AdColony.IsVideoAvailable(adColonyZoneID);	            // check ad colony second
		
	}

}

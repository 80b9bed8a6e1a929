/*
 * Android version of the game-services base class. It supplies the Android id table and sets up
 * and activates Play Games before the base class authenticates. It also turns an achievement
 * percentage into incremental achievement steps.
 */
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;

public class AndroidGameServices : GameServicesBase {
    
	public AndroidGameServices () {
	}

    override public void InitGameServicesIds(){
        gameServicesIds = new AndroidGameServicesIds();
    }
    
    override public void OnPreAuthentication() {
		PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();
		PlayGamesPlatform.InitializeInstance(config);
		PlayGamesPlatform.DebugLogEnabled = true;
		PlayGamesPlatform.Activate();
	}

	override public void ReportAchievementProgress(string achievementID, float progress){
        var achievement = PlayGamesPlatform.Instance.GetAchievement(achievementID);
        // progress is a percentage: with progress 50 and TotalSteps 10, newStep is 5, and if
        // CurrentSteps is 3 then 2 steps are added.
        int newStep = Mathf.RoundToInt((progress/100f)*achievement.TotalSteps);
        // Progress never goes backwards: a newStep at or below CurrentSteps sends nothing and the
        // result callback is ignored.
        if(achievement.CurrentSteps < newStep)
        {
            int stepsToAdd = newStep - achievement.CurrentSteps;
            PlayGamesPlatform.Instance.IncrementAchievement(
                achievementID, 
                stepsToAdd, 
                (bool success)=>{}
            );
        }
	}
	
}

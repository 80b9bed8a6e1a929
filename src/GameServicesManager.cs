/*
 * Unity component that starts game services once the tutorial is finished and gives the rest of
 * the game static entry points. Start authenticates at once if the tutorial is already done, and
 * otherwise waits for the tutorial-completed event. A successful result marks the shared instance
 * logged in and raises onGameServicesLoggedIn. Each static call checks IsLoggedIn first, so before
 * login, or after a failed one, they do nothing.
 */
using System;
using UnityEngine;
using System.Collections;
using UnityEngine.SocialPlatforms;
using GameAnalyticsSDK;
using GooglePlayGames;

public class GameServicesManager : MonoBehaviour {
	/// <summary>
	/// Shared by all static methods; null until Init runs.
	/// </summary>
	public static GameServicesBase gameServices;

    public delegate void GameServicesLoggedIn();
    /// <summary>
    /// Starts with an empty handler so it can be raised without a null check even when nothing has
    /// subscribed.
    /// </summary>
    public static event GameServicesLoggedIn onGameServicesLoggedIn = () => { };

    private void Start() {
        if(TutorialController.IsTutorialCompleted()){
            Init(ProcessAuthentication);
        }
        else{
            // This subscription is removed only in OnDestroy, so a second tutorial-completed event
            // would authenticate again.
            TutorialController.onTutorialCompleted += OnTutorialCompleted;
        }
	}

    private void OnDestroy() {
        TutorialController.onTutorialCompleted -= OnTutorialCompleted;
    }

    private void OnTutorialCompleted() {
        Init(ProcessAuthentication);
    }

	static void Init(Action<bool> callback){
		gameServices = new AndroidGameServices();
        if(gameServices != null){
            gameServices.InitGameServicesIds();
            gameServices.AuthenticateUser(callback);            
        }
        else{
            callback(false);
        }
	}

    /// <summary>
    /// On failure nothing is stored, so isLoggedIn stays false and no event fires.
    /// </summary>
    private void ProcessAuthentication(bool success){
        if(success){
            gameServices.isLoggedIn = true;
            onGameServicesLoggedIn();   
        }
    }

    public static bool IsLoggedIn(){
        return gameServices != null && gameServices.isLoggedIn;
    }

    public static void AddScore(LeaderboardName leaderboardName, long score){
        if(IsLoggedIn()){
            gameServices.AddScore(leaderboardName, score);            
        }
    }

    public static void LoadAchievements(Action<IAchievement[]> callback)
    {
        if(IsLoggedIn()){
            gameServices.LoadAchievements(callback);
        }
    }

    public static void ReportAchievementProgress(AchievementData.AchievementName achievementName, float progress){
        if(IsLoggedIn()){
			gameServices.ReportAchievementProgress(gameServices.GetAchievementID(achievementName), progress);            
        }
    }

    public static void ShowUI(){
        if(IsLoggedIn()){
            gameServices.ShowAchievementsUI();   
        }
    }

    /// <summary>
    /// Coroutine that waits 3 seconds, adds 666 to Leaderboard1, waits 3 seconds more and reports
    /// UseBoosts at 100 percent.
    /// </summary>
    IEnumerator TestGS(){
        yield return new WaitForSeconds(3);
        AddScore(LeaderboardName.Leaderboard1, 666);
        yield return new WaitForSeconds(3);
        ReportAchievementProgress(AchievementData.AchievementName.UseBoosts, 100);
    }
}

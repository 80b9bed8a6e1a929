/*
 * Platform-neutral wrapper over Unity's Social API for leaderboards and achievements, with a
 * subclass supplying the id table and platform setup. InitGameServicesIds must run before any id
 * lookup, because gameServicesIds is null until then. Every Social call except authentication
 * returns silently when the local user is not authenticated.
 */
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public abstract class GameServicesBase {
    /// <summary>
    /// Not set here; GameServicesManager sets it after a successful authentication.
    /// </summary>
    public bool isLoggedIn;

    protected IGameServicesIds gameServicesIds;

    public abstract void InitGameServicesIds();

    public void AuthenticateUser(Action<bool> callback){
        // Platform setup has to run first so that Social.localUser refers to the activated
        // platform when Authenticate is called.
        OnPreAuthentication();
        Social.localUser.Authenticate(callback);

    }

    /// <summary>
    /// Adds to the score the player already has: it loads the current leaderboard score and reports
    /// that plus scoreDelta (no score yet counts as 0). Nothing is reported when the load fails.
    /// </summary>
    public void AddScore(LeaderboardName leaderboardName, long scoreDelta){
        if(!Social.localUser.authenticated) return;

        ILeaderboard leaderBoard = Social.CreateLeaderboard();
        leaderBoard.id = gameServicesIds.GetLeaderboardId(leaderboardName);
        leaderBoard.LoadScores( (bool result) =>{
            if(!result) return;
            // Example: a stored 120 with scoreDelta 5 reports 125. The id is looked up again
            // rather than reused from leaderBoard.id.
            long score = leaderBoard.localUserScore != null ? leaderBoard.localUserScore.value : 0;
            Social.ReportScore(score + scoreDelta, gameServicesIds.GetLeaderboardId(leaderboardName), OnScoreReported);
        });
    }

    protected void ReportScore(LeaderboardName leaderboardName, long score){
        if(!Social.localUser.authenticated) return;
        Social.ReportScore(score, gameServicesIds.GetLeaderboardId(leaderboardName), OnScoreReported);
    }

    protected void OnScoreReported(bool success){
    }

	public string GetAchievementID(AchievementData.AchievementName achiName){
		return gameServicesIds.GetAchievementId(achiName);
	}

    public void LoadAchievements(Action<IAchievement[]> callback){
        // When the user is not authenticated, the callback is never invoked.
        if(!Social.localUser.authenticated) return;
        Social.LoadAchievements(callback);
    }

	abstract public void ReportAchievementProgress(string achievementId, float progress);

    public abstract void OnPreAuthentication();

    public void ShowAchievementsUI(){
        if(!Social.localUser.authenticated) return;
        Social.Active.ShowAchievementsUI();   
    }

    public void ShowLeaderboardUI(){
        if(!Social.localUser.authenticated) return;

        Social.Active.ShowLeaderboardUI();
    }

}

/*
 * Connects game events to Unity's Social API and to Steam stats. Autheticate subscribes
 * OnAuthenticateEvent and signs in the local user if needed; showing the leaderboard and reporting
 * scores run only once that user is authenticated, with results logged by the callbacks.
 * ReportStat and ReportAchievement write to Steam only when SteamManager is initialized.
 */
using UnityEngine;
using System;


public class SocialPlatformManager : MonoBehaviour {

	public Action<bool> authenticationEvent;
	public Action<bool> reportScoreEvent;

	public string achievementName;
		
	void Start(){
		Init();
	}
		
	public void Init(){
	}
		
	public void Autheticate(){
		authenticationEvent += OnAuthenticateEvent;
		
		// if not already logged in
		if (!Social.localUser.authenticated)
		{
			//login process here..
			Social.localUser.Authenticate(authenticationEvent);
		}	
	}

	public void ShowLeaderboard(){
		if (Social.localUser.authenticated)
		{
			//login ready to do..
			
			Social.ShowLeaderboardUI();
		}
	}
		
	public void ShowAchievements(){
	}
		
	public void ShowAchievementCompletion(){
	}


	public void ReportStat(int amount, string statName){
		if(SteamManager.Initialized == false){
			return;
		}
		Steamworks.SteamUserStats.SetStat(statName, amount);
		// StoreStats sends the changed stat to Steam right after it is set.
		Steamworks.SteamUserStats.StoreStats();
	}
		
		
	public void ReportAchievement(float progress, string achievement){
		
		if(SteamManager.Initialized == false){
			return;
		}
		// Progress counts as a percentage, so only 100 or more unlocks; a call with 99.9 does
		// nothing.
		if(progress < 100){
			return;
		}
		
		bool gotStat = Steamworks.SteamUserStats.SetAchievement(achievement);
		if(gotStat == true){
			Debug.Log(achievement + ": Steam achievement report succcess!");
			// Stats are stored only when SetAchievement succeeds.
			Steamworks.SteamUserStats.StoreStats();
		} else {
			Debug.Log(achievement + ":Steam achievement report failed");
		}

	}
		
	public void ReportScore(int score, string leaderboard){
		if (Social.localUser.authenticated)
		{
			Social.ReportScore(score, leaderboard, OnReportScoreEvent);
		}
	}
		
		
		
	public void OnAuthenticateEvent(bool isAuthenticated){
		
		Debug.Log(Social.localUser.userName +
			": logged in?" + isAuthenticated);
		
	}

	public void OnReportScoreEvent(bool isReported){
		
		Debug.Log(Social.localUser.userName +
			": reported score?" + isReported);
		
	}

	public void OnReportAchievementEvent(bool isReported){

	}
	
}

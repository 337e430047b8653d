using UnityEngine;

public class MyPluginManager : MonoBehaviour {
	
	
	public static MyPluginManager instance;
	
	
	/// <summary>
	/// Only the first instance is kept and survives scene loads; a later one is destroyed.
	/// </summary>
	void Awake(){
		if(instance == null){
			instance = this;
		}else{
			Destroy(gameObject);
		}
		
		DontDestroyOnLoad(this);
	}
	
	
	
	// Use this for initialization
	void Start () {
		//begin connection to play services

		SA.Common.Pattern.Singleton<GooglePlayConnection>.Instance.Connect();
		SA.Common.Pattern.Singleton<AndroidGoogleAnalytics>.Instance.StartTracking();
	}
	
	
	/// <summary>
	/// Each Play Games call here is skipped without error or retry when not connected. This
	/// includes the time while the Connect started in Start is still in progress.
	/// </summary>
	public void ShowLeaderboards(){
		//show leaderboards
		if(GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED) {
			SA.Common.Pattern.Singleton<GooglePlayManager>.Instance.ShowLeaderBoardsUI();
		}	
	}
	
	public void ShowAchievements(){
		//show achievements
		if(GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED) {
			SA.Common.Pattern.Singleton<GooglePlayManager>.Instance.ShowAchievementsUI();
		}	
	}




	public void SubmitLeaderboardScore(string lbId, long score) {
		//submit score
		if(GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED) {
			SA.Common.Pattern.Singleton<GooglePlayManager>.Instance.SubmitScoreById(lbId, score);
		}	
	}  


	public void SubmitAchievement(string achId) {
		//unlock achievement
		if(GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED) {
			SA.Common.Pattern.Singleton<GooglePlayManager>.Instance.UnlockAchievementById(achId);
		}	
	}


	/// <summary>
	/// Sent with no connection check, unlike the Play Games calls.
	/// </summary>
	public void GoogleAnalyticsTrackThisEvent(string category, string action, string label){
		SA.Common.Pattern.Singleton<AndroidGoogleAnalytics>.Instance.SendEvent(category, action, label);
	}
    
	



}

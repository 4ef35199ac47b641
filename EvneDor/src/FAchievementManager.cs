/*
 * Wraps Google Play Games behind Unity's Social API to sign in, report achievement progress and
 * leaderboard scores, and open the platform UIs. Start signs in automatically unless the stored
 * "GooglePlay_Auto" setting is false. OnAuthCB stores the sign-in result in the flags and
 * settings, loads achievements and friends, then runs the one-shot callback given to SignIn.
 * Reports and UI calls do nothing while signed out. Achievements and leaderboards are looked up by
 * m_Name in the inspector-set arrays, and their m_id is what goes to the platform.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System.Collections.Generic;
using System;

public class FAchievementManager : SingletonMonoBehaviour<FAchievementManager>
{
	public FAchievement[] m_Achievements;
	public FLeaderboard[] m_Leaderboards;

	public delegate void AchievmentCallback(bool lResult);
	bool m_Loggedin;
	bool m_LoggingIn;
	IAchievement[] m_AchievementList;
	Dictionary<string, IScore[]> m_ScoreList;
	AchievmentCallback m_Callback;

	public bool LoggedIn {get { return m_Loggedin; }}
	public bool IsLoggingIn { get { return m_LoggingIn; } }



	// Use this for initialization
	void Start () 
	{
		
		//自动登录
		if(User.Instance.HasSetting("GooglePlay_Auto"))
		{
			// If "GooglePlay_Auto" has never been stored, the else branch signs in anyway.
			bool lAuto = false;
			User.Instance.GetSetting("GooglePlay_Auto",out lAuto);
			if(lAuto)
			SignIn();
		}
		//默认自动登录
		else
			SignIn();
	}

	public void SignIn(AchievmentCallback lCallback = null)
	{
		// Only one callback is kept. Calling SignIn again before the answer arrives replaces the
		// earlier callback.
		m_Callback = lCallback;
		GooglePlayGames.PlayGamesPlatform.Activate();
		// Set first, so an answer given during Authenticate clears it.
		m_LoggingIn = true;
		Social.localUser.Authenticate(OnAuthCB);
	}

	public void SignOut()
	{


		User.Instance.SetSetting("GooglePlay_Auto",false);
		GooglePlayGames.PlayGamesPlatform.Instance.SignOut();
		m_Loggedin = false;
		m_LoggingIn = false;
		User.Instance.SetSetting("GameCenter",false);
	
	}
	
	void OnAuthCB(bool lResult)
	{
		MoonBug.Log((lResult)?"[GPG] Logged in":"[GPG] Failed to loggin");
		m_LoggingIn = false;
		// Both settings follow the result, so a failed sign-in also turns off auto sign-in at the
		// next Start.
		User.Instance.SetSetting("GameCenter",lResult);
		User.Instance.SetSetting("GooglePlay_Auto",lResult);
		m_Loggedin = lResult;
		if(m_Loggedin)
		{
			Social.LoadAchievements(OnLoadAC);
			Social.localUser.LoadFriends(delegate(bool lFriendResult){});
		}
		if(m_Callback != null)
		{
			m_Callback(lResult);
			// The callback is cleared so it runs only once per SignIn.
			m_Callback = null;
		}
		DebugLog(string.Format("Got Login Response: {0}",lResult.ToString()));
	}

	public void OnLoadAC(IAchievement[] achievements)
	{
		m_AchievementList = achievements;
		
		DebugLog(string.Format("Loaded Achievements: {0}",achievements.Length.ToString()));

		User.Instance.SetMazeComplete("dummyPackage", 0);
	}
	public void OnLoadLB(IScore[] lScoreList)
	{
		if(m_ScoreList == null)
		{
			m_ScoreList = new Dictionary<string, IScore[]>();
		}	
		// Scores are stored under the first leaderboard's name. Dictionary.Add throws if that key
		// is already present.
		m_ScoreList.Add(m_Leaderboards[0].m_Name,lScoreList);
	}

	public void CompleteChallenge(string lChallenge)
	{
		if(m_Loggedin)
		{
			if(string.IsNullOrEmpty(lChallenge))
			{
				return;
			}
			DebugLog(lChallenge);
			FAchievement lFAchievement = GetAchievement(lChallenge);
			if(lFAchievement != null)
			{
				// Social progress is a percentage, so 100.0 marks the achievement fully complete.
				Social.ReportProgress(lFAchievement.m_id, 100.0,OnUnlockAC);
			}
			else
				Debug.LogError("Connot find Achievement " + lChallenge);
		}
		
		
	}

	public void CompleteChallenge(string lChallenge , int lCurrent)
	{
		// The local "ACHIEVEMENT_" counter goes up by lCurrent before the login check, so progress
		// is still counted while signed out.
		int lTotal = User.Instance.IncrementSetting("ACHIEVEMENT_" + lChallenge , lCurrent);
		
		if(m_Loggedin)
		{
			if(string.IsNullOrEmpty(lChallenge))
			{
				return;
			}
			FAchievement lFAchievement = GetAchievement(lChallenge);
			if(lFAchievement != null)
			{
				// The platform gets the step count, not a percentage. For example, lCurrent 3 adds
				// three steps.
				GooglePlayGames.PlayGamesPlatform.Instance.IncrementAchievement(lFAchievement.m_id,lCurrent,OnUnlockAC);
			}
			else
				Debug.LogError("Connot find Achievement " + lChallenge);
		}
		
		
	}

	IAchievement GetIAchievement(string lChallenge)
	{
		for(int i=0;i<m_AchievementList.Length;i++)
		{
			if(m_AchievementList[i].id == lChallenge)
			return m_AchievementList[i] ;
		}
		return null;
	}

	[System.Serializable]
	public class FAchievement
	{
		public int m_Count;
		public string m_Name = string.Empty;
		[SerializeField]
		private string m_ID = string.Empty;
		[SerializeField]
		private string m_IOSID = string.Empty;
		public string m_LocalisationID = string.Empty;
		public int m_CountScale = 1;

		public string m_id
		{get{return m_ID;}}
	}

	[System.Serializable]
	public class FLeaderboard
	{
		public string m_Name = string.Empty;
		[SerializeField]
		private string m_ID = string.Empty;
		[SerializeField]
		private string m_IOSID = string.Empty;
		public string m_LocalisationID = string.Empty;

		public string m_id
		{get{return m_ID;}}
	}

	/// <summary>
	/// Exact, case-sensitive name match that returns the first hit, or null so callers can log the
	/// missing name.
	/// </summary>
	FAchievement GetAchievement(string lChallenge)
	{
		for(int i=0;i<m_Achievements.Length;i++)
		{
			if(m_Achievements[i].m_Name == lChallenge)
			return m_Achievements[i] ;
		}
		return null;
	}


	public void OnUnlockAC(bool lResult)
	{
			DebugLog(string.Format("OnUnlockAC {0}",lResult.ToString()));
	}

	public void ShowAchievements()
	{
		if(m_Loggedin)
			Social.ShowAchievementsUI();


	}

	public void ShowLeaderboards()
	{
		if(m_Loggedin)
		{
			Social.ShowLeaderboardUI();
		}
	}

	public void UpdateLeaderboard(string lName , int lScore)
	{
		if(m_Loggedin)
		{
			FLeaderboard lBoard = GetLeaderboard(lName);
			if(lBoard!=null)
			{
				// OnUnlockAC is reused here only to log whether the score report succeeded.
				Social.ReportScore(lScore,lBoard.m_id,OnUnlockAC);
			}
			else
				Debug.LogError("Connot find Leaderboard " + lName);
			
		}


	}

	FLeaderboard GetLeaderboard(string lName)
	{
		for(int i=0;i<m_Leaderboards.Length;i++)
		{
			if(m_Leaderboards[i].m_Name == lName)
			return m_Leaderboards[i] ;
		}
		return null;
	}


	/// <summary>
	/// Returns "Guest" whenever no user is signed in.
	/// </summary>
	public string GetName()
	{
		if(m_Loggedin)
		return Social.localUser.userName;
		else
		return "Guest";
	}

	public void DebugLog(string lLog)
	{
		MoonBug.Log(string.Format("[Achievment]{0}",lLog));
	}
}

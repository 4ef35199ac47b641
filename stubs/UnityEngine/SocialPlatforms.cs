// Stand-in for the engine's Social API (UnityEngine.Social, UnityEngine.SocialPlatforms): a local player who signs in
// on the next frame; achievements and scores are kept and printed, and the achievements/leaderboards screens print them.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
		string userName { get; }
		void Authenticate(Action<bool> lCallback);
		void LoadFriends(Action<bool> lCallback);
	}

	public interface IAchievement
	{
		string id { get; }
	}

	public interface IScore
	{
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void LoadAchievements(Action<IAchievement[]> lCallback);
		void ReportProgress(string lId, double lProgress, Action<bool> lCallback);
		void ReportScore(long lScore, string lBoard, Action<bool> lCallback);
		void ShowAchievementsUI();
		void ShowLeaderboardUI();
	}

	// The local platform: it is its own local user. Progress is kept per achievement id (0-100), the best score
	// per leaderboard id, and the steps a platform adds (increments) per achievement id.
	public class LocalSocialPlatform : ISocialPlatform, ILocalUser
	{
		class Achievement : IAchievement
		{
			public string id { get; set; }
		}

		public readonly Dictionary<string, double> achievements = new Dictionary<string, double>();
		public readonly Dictionary<string, long> scores = new Dictionary<string, long>();
		public readonly Dictionary<string, int> increments = new Dictionary<string, int>();
		protected bool m_Authenticated;

		public ILocalUser localUser { get { return this; } }
		public bool authenticated { get { return m_Authenticated; } }
		public string userName { get { return "LocalPlayer"; } }

		// Answers on the next frame, after the caller's own code has run, as a real sign-in would.
		public void Authenticate(Action<bool> lCallback)
		{
			Engine.Later(() => {
				m_Authenticated = true;
				Debug.Log("[Social] " + userName + " signed in");
				lCallback(true);
			});
		}

		public void LoadFriends(Action<bool> lCallback)
		{
			lCallback(m_Authenticated);
		}

		public void LoadAchievements(Action<IAchievement[]> lCallback)
		{
			List<IAchievement> lList = new List<IAchievement>();
			foreach (string lId in achievements.Keys)
				lList.Add(new Achievement { id = lId });
			lCallback(lList.ToArray());
		}

		public void ReportProgress(string lId, double lProgress, Action<bool> lCallback)
		{
			double lOld;
			achievements.TryGetValue(lId, out lOld);
			achievements[lId] = Math.Max(lOld, lProgress);
			Debug.Log("[Social] Achievement " + lId + " progress " + lProgress);
			if (lCallback != null)
				lCallback(m_Authenticated);
		}

		public void ReportScore(long lScore, string lBoard, Action<bool> lCallback)
		{
			long lOld;
			if (!scores.TryGetValue(lBoard, out lOld) || lScore > lOld)
				scores[lBoard] = lScore;
			Debug.Log("[Social] Score " + lScore + " on " + lBoard);
			if (lCallback != null)
				lCallback(m_Authenticated);
		}

		public void ShowAchievementsUI()
		{
			Debug.Log("[Social] Achievements screen (" + achievements.Count + " unlocked, " + increments.Count + " incremented)");
			foreach (KeyValuePair<string, double> lPair in achievements)
				Debug.Log("[Social]   " + lPair.Key + ": " + lPair.Value + "%");
			foreach (KeyValuePair<string, int> lPair in increments)
				Debug.Log("[Social]   " + lPair.Key + ": " + lPair.Value + " steps");
		}

		public void ShowLeaderboardUI()
		{
			Debug.Log("[Social] Leaderboards screen (" + scores.Count + ")");
			foreach (KeyValuePair<string, long> lPair in scores)
				Debug.Log("[Social]   " + lPair.Key + ": " + lPair.Value);
		}
	}
}

namespace UnityEngine
{
	public static class Social
	{
		public static ISocialPlatform Active { get; set; } = new LocalSocialPlatform();

		public static ILocalUser localUser { get { return Active.localUser; } }

		public static void LoadAchievements(Action<IAchievement[]> lCallback)
		{
			Active.LoadAchievements(lCallback);
		}

		public static void ReportProgress(string lId, double lProgress, Action<bool> lCallback)
		{
			Active.ReportProgress(lId, lProgress, lCallback);
		}

		public static void ReportScore(long lScore, string lBoard, Action<bool> lCallback)
		{
			Active.ReportScore(lScore, lBoard, lCallback);
		}

		public static void ShowAchievementsUI()
		{
			Active.ShowAchievementsUI();
		}

		public static void ShowLeaderboardUI()
		{
			Active.ShowLeaderboardUI();
		}
	}
}

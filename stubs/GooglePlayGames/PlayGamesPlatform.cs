// Stand-in for the Google Play Games plugin: the engine's local social platform made active, plus step
// increments (kept in its increments and printed) and sign-out.
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : LocalSocialPlatform
	{
		static PlayGamesPlatform s_Instance;

		public static PlayGamesPlatform Instance
		{
			get
			{
				if (s_Instance == null)
					s_Instance = new PlayGamesPlatform();
				return s_Instance;
			}
		}

		public static void Activate()
		{
			Social.Active = Instance;
			Debug.Log("[PlayGames] Activated");
		}

		public void IncrementAchievement(string lId, int lSteps, Action<bool> lCallback)
		{
			int lTotal;
			increments.TryGetValue(lId, out lTotal);
			increments[lId] = lTotal + lSteps;
			Debug.Log("[PlayGames] Achievement " + lId + " +" + lSteps + " = " + increments[lId]);
			if (lCallback != null)
				lCallback(authenticated);
		}

		public void SignOut()
		{
			m_Authenticated = false;
			Debug.Log("[PlayGames] Signed out");
		}
	}
}

// Stand-in for the Heyzap ads SDK: Fetch makes an ad ready; Show plays it on the next frame, telling the display
// listener "show", then "incentivized_result_complete" (rewarded video), then "hide". HeyzapAds.Shown records it.
// Only a test's own HZIncentivizedAd.CloseEarlyForTest call makes a video report "incentivized_result_incomplete".
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Heyzap
{
	public static class HeyzapAds
	{
		public const int FLAG_NO_OPTIONS = 0;

		public static readonly List<string> Shown = new List<string>();

		public static void Start(string lPublisherId, int lFlags)
		{
			Debug.Log("[Heyzap] Start " + lPublisherId);
		}
	}

	// One kind of ad: its readiness, its listener and the states a showing reports.
	class HZAdSlot
	{
		readonly string m_Kind;
		public readonly string[] m_States;
		bool m_Available;
		public Action<string, string> listener;

		public HZAdSlot(string lKind, params string[] lStates)
		{
			m_Kind = lKind;
			m_States = lStates;
		}

		public bool IsAvailable()
		{
			return m_Available;
		}

		public void Fetch()
		{
			m_Available = true;
			Debug.Log("[Heyzap] Fetched " + m_Kind);
		}

		public void Show()
		{
			string[] lStates = m_Available ? m_States : new string[] { "failed" };
			if (m_Available)
				HeyzapAds.Shown.Add(m_Kind);
			m_Available = false;
			Debug.Log("[Heyzap] Show " + m_Kind + ": " + string.Join(", ", lStates));
			Engine.Later(() => {
				foreach (string lState in lStates)
					if (listener != null)
						listener(lState, "default");
			});
		}
	}

	public static class HZInterstitialAd
	{
		public delegate void AdDisplayListener(string state, string tag);

		static readonly HZAdSlot s_Slot = new HZAdSlot("interstitial", "show", "hide");

		public static void SetDisplayListener(AdDisplayListener lListener)
		{
			s_Slot.listener = (s, t) => lListener(s, t);
		}

		public static void Fetch() { s_Slot.Fetch(); }
		public static bool IsAvailable() { return s_Slot.IsAvailable(); }
		public static void Show() { s_Slot.Show(); }
	}

	public static class HZIncentivizedAd
	{
		public delegate void AdDisplayListener(string state, string tag);

		static readonly HZAdSlot s_Slot = new HZAdSlot("incentivized", "show", "incentivized_result_complete", "hide");

		public static void SetDisplayListener(AdDisplayListener lListener)
		{
			s_Slot.listener = (s, t) => lListener(s, t);
		}

		public static void Fetch() { s_Slot.Fetch(); }
		public static bool IsAvailable() { return s_Slot.IsAvailable(); }
		public static void Show() { s_Slot.Show(); }

		// Test-only: the videos shown from now on are closed before they finish, until unset.
		public static void CloseEarlyForTest(bool lEarly = true)
		{
			s_Slot.m_States[1] = lEarly ? "incentivized_result_incomplete" : "incentivized_result_complete";
		}
	}
}

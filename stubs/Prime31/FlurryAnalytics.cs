// Stand-in for Prime31's Flurry analytics plugin: prints each call; FlurryAnalytics.LoggedEvents keeps every
// logged event with its parameters.
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
	public static class FlurryAnalytics
	{
		public static readonly List<KeyValuePair<string, Dictionary<string, string>>> LoggedEvents = new List<KeyValuePair<string, Dictionary<string, string>>>();

		/// <summary>
		/// lSendCrashReports is ignored and no Flurry session starts; the plugin starts one.
		/// </summary>
		public static void startSession(string lApiKey, bool lSendCrashReports)
		{
			Debug.Log("[Flurry] startSession " + lApiKey);
		}

		public static void logEvent(string lEventName, bool lIsTimed)
		{
			logEvent(lEventName, new Dictionary<string, string>(), lIsTimed);
		}

		public static void logEvent(string lEventName, Dictionary<string, string> lParameters, bool lIsTimed = false)
		{
			LoggedEvents.Add(new KeyValuePair<string, Dictionary<string, string>>(lEventName, new Dictionary<string, string>(lParameters)));
			Debug.Log("[Flurry] logEvent " + lEventName + (lIsTimed ? " (timed)" : "") + " " + JsonExtensions.toJson(lParameters));
		}

		/// <summary>
		/// lParameters are dropped here; the plugin passes them to Flurry with the event's end.
		/// </summary>
		public static void endTimedEvent(string lEventName, Dictionary<string, string> lParameters)
		{
			Debug.Log("[Flurry] endTimedEvent " + lEventName);
		}

		public static void setAge(int lAge)
		{
			Debug.Log("[Flurry] setAge " + lAge);
		}
	}
}

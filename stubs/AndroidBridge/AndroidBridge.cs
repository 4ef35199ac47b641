// Stand-in for the Java classes the game reaches through AndroidJavaClass: the company's local-notification bridge
// (scheduled notifications kept in AndroidNativeBridge.Scheduled and printed), UnityPlayer's activity, android.os.Build.
using System.Collections.Generic;
using UnityEngine;

namespace AndroidBridge
{
	public class ScheduledNotification
	{
		public int id;
		public int minutes;
		public string title;
		public string body;
		public string sound;
	}

	[AndroidJavaHandler("com.brivaro.localnotifications.AndroidNativeBridge")]
	public class AndroidNativeBridge
	{
		public static readonly List<ScheduledNotification> Scheduled = new List<ScheduledNotification>();

		public void SetMainActivity(AndroidJavaObject lActivity)
		{
			Debug.Log("[AndroidNativeBridge] SetMainActivity");
		}

		public void ScheduleNotification(int lId, int lMinutes, string lTitle, string lBody, string lSound)
		{
			Scheduled.RemoveAll(n => n.id == lId);
			Scheduled.Add(new ScheduledNotification { id = lId, minutes = lMinutes, title = lTitle, body = lBody, sound = lSound });
			Debug.Log("[AndroidNativeBridge] Scheduled " + lId + " in " + lMinutes + " min: " + lTitle + ": " + lBody);
		}

		public void CancelNotification(int lId, int lMinutes, string lBody, string lTitle, string lSound)
		{
			Scheduled.RemoveAll(n => n.id == lId);
			Debug.Log("[AndroidNativeBridge] Cancelled " + lId);
		}
	}

	public class Activity
	{
		public void runOnUiThread(AndroidJavaRunnable lRunnable)
		{
			// Runs at once on the calling thread; Android queues it when called off the UI thread.
			lRunnable();
		}
	}

	[AndroidJavaHandler("com.unity3d.player.UnityPlayer")]
	public class UnityPlayer
	{
		public Activity currentActivity = new Activity();
	}

	[AndroidJavaHandler("android.os.Build")]
	public class Build
	{
		public string BOARD = "standin";
	}
}

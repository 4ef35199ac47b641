// Stand-in for the Google Cloud Messaging plugin: Register answers the registered callback with a device id made
// from the sender ids; nothing is ever received, so the other callbacks are not kept.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class GCM
{
	public static bool NotificationsEnabled { get; private set; }
	public static string RegistrationId { get; private set; }
	public static Action<string> RegisteredCallback { get; private set; }

	public static void Initialize()
	{
		Debug.Log("[GCM] Initialize");
	}

	public static void SetNotificationsEnabled(bool lEnabled)
	{
		NotificationsEnabled = lEnabled;
	}

	public static void SetErrorCallback(Action<string> lCallback) { }
	public static void SetMessageCallback(Action<Dictionary<string, object>> lCallback) { }
	public static void SetRegisteredCallback(Action<string> lCallback) { RegisteredCallback = lCallback; }
	public static void SetUnregisteredCallback(Action<string> lCallback) { }
	public static void SetDeleteMessagesCallback(Action<int> lCallback) { }

	public static void Register(params string[] lSenderIds)
	{
		RegistrationId = "gcm-standin-" + string.Join("-", lSenderIds);
		Debug.Log("[GCM] Register " + string.Join(",", lSenderIds) + " -> " + RegistrationId);
		if (NotificationsEnabled && RegisteredCallback != null)
			RegisteredCallback(RegistrationId);
	}
}

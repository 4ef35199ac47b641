using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using EvneDor;
using PushNotifier = EvneDor.PushNotifications.PushNotifier;

/// <summary>
/// Wires up GCM callbacks and registers the device with the SelnoRel server once GCM returns an ID.
/// </summary>
public class PushNotifications 
{
	/// <summary>
	/// Start the plugins that require initialising and register with the server.
	/// If successful, GCM will trigger the registered callback.
	/// </summary>
	public static IEnumerator RegisterForPushNotifications(BasicSelnoRelter selnoRelter, float waitTime = 10f)
	{
        // The wait lets the caller start this as a coroutine without registration work at startup.
        yield return new WaitForSeconds(waitTime);

		/// The Google Cloud Messaging Plugin requires you to initialise before you do anything else.
        Debug.Log("[PushNotifications] Registering for Google Cloud Messaging...");
		// Initialise must precede every other GCM call below.
		GCM.Initialize();
		
		/// This call ensures that GCM notifications are enabled. If they are not, the registered callback
		/// will not be called.
		GCM.SetNotificationsEnabled(true);
		
		/// The error callback takes a String parameter which is the Error ID.
		GCM.SetErrorCallback(errorId => 
		{
            Debug.Log("[PushNotifications] GCM Error: " + errorId);
		});
		
		/// The message callback logs all of the values in the table passed back.
		GCM.SetMessageCallback((Dictionary<string, object> table) => 
		{
			// Builds one multi-line string of key=value pairs so the whole message is a single log
			// entry.
			string logString = "Message: " + System.Environment.NewLine;
			foreach(string key in table.Keys)
			{
				logString = logString + key + "=" + table[key] + System.Environment.NewLine;
			}
            Debug.Log("[PushNotifications] GCM Output: " + logString);
		});
		
		/// The registered callback takes a String which represents the registration ID of the device.
		GCM.SetRegisteredCallback(registrationId => 
		{
            Debug.Log("[PushNotifications] GCM Device registered with ID: " + registrationId);

            //Register device for push notifications
            selnoRelter.Send(new PushNotifier.RegisterDeviceAnonymous(registrationId, GetUnityLanguageCode(), PushNotifier.PushNotificationPlatform.GoogleCloud));
		});
		
		/// The unregistered callback is called when the device is unregistered.
		/// It takes in a String which is the device registration ID.
		GCM.SetUnregisteredCallback(registrationId => 
		{
            Debug.Log("[PushNotifications] GCM Device UNregistered with ID: " + registrationId);
		});
		
		/// The delete callback is called whenever messages were dropped because the notification
		/// sender sent more than the collapse limit. It takes the number of messages which were deleted.
		GCM.SetDeleteMessagesCallback(total => 
		{
            Debug.Log("[PushNotifications] GCM deleted messages: " + total);
		});

        // Callbacks are set before Register so no result from it is missed.
        string[] senderIds = new string[1] { "YOUR_GCM_SENDER_ID" };
        GCM.Register(senderIds);
		
	}

    /// <summary>
    /// Maps the device language to a two-letter code; unlisted languages fall back to "en".
    /// </summary>
    private static string GetUnityLanguageCode()
    {
        string lang = "en";
        switch (Application.systemLanguage)
        {
            case SystemLanguage.French: lang = "fr"; break;
            case SystemLanguage.Italian: lang = "it"; break;
            case SystemLanguage.German: lang = "de"; break;
            case SystemLanguage.Spanish: lang = "es"; break;
            case SystemLanguage.Norwegian: lang = "no"; break;
            case SystemLanguage.Swedish: lang = "sv"; break;
            case SystemLanguage.Finnish: lang = "fi"; break;
            case SystemLanguage.Danish: lang = "da"; break;
            case SystemLanguage.Russian: lang = "ru"; break;
            case SystemLanguage.Turkish: lang = "tr"; break;
            case SystemLanguage.Korean: lang = "ko"; break;
            case SystemLanguage.Thai: lang = "th"; break;
            case SystemLanguage.Czech: lang = "cs"; break;
            case SystemLanguage.Japanese: lang = "ja"; break;
            case SystemLanguage.Portuguese: lang = "pt"; break;
            case SystemLanguage.Dutch: lang = "nl"; break;
            case SystemLanguage.English:
            default:
                lang = "en"; break;
        }

        return lang;
    }

	/// <summary>
	/// Converts an Byte array to a string of hex digits
	/// </summary>
	public static string ByteArrayToString(byte[] ba)
	{
	    StringBuilder hex = new StringBuilder(ba.Length * 2);
	    foreach (byte b in ba)
	        hex.AppendFormat("{0:x2}", b);
	    return hex.ToString();
	}
}

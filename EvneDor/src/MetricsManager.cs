/*
 * Wraps Flurry analytics with a persistent reduced-analytics switch. Start loads the
 * "ReducedAnalytics" user setting and opens a Flurry session only when it is off. LogEvent,
 * LogGoogleEvent, EndTimedEvent and LogStorePurchase then skip Flurry while the switch is on, but
 * still write a MoonBug line. Parameterised events first pass ValidateCategoryMasks, which can
 * turn the switch on and save it; after that such events are dropped entirely. That check mutates
 * the static _analyticsCsum table, whose zero slots serve both as markers and as temporary
 * storage.
 */
using UnityEngine;
using Prime31;
using System.Collections.Generic;
using System;
using System.Text;
using System.Diagnostics;

public class MetricsManager : SingletonMonoBehaviour<MetricsManager>
{
    class GaTimedEventData
    {
        public long startTick;
        public Dictionary<string, string> eventParams;
    }

	/// <summary>
	/// Character codes separated by zero markers. Each zero slot ends a key name and receives that
	/// key's parsed parameter value during ValidateCategoryMasks.
	/// </summary>
	static int[] _analyticsCsum = { 82, 117, 110, 95, 68, 105, 115, 116, 97, 110, 99, 101,//"Run_Distance" 
									0,                                                      //Index of event parameter count
									82, 117, 110, 95, 67, 111, 105, 110, 115,               //"Run_Coins"
									0                                                       //Index of coin parameter count
                                  };

	/// <summary>
	/// Static and loaded in Start; until Start runs, every static call treats analytics as full.
	/// </summary>
	private static bool _useReducedAnalytics = false;

    // Use this for initialization
    void Start ()
    {
        SingletonMonoBehaviour<User>.Instance.GetSetting("ReducedAnalytics", out _useReducedAnalytics);

        if (!_useReducedAnalytics)
        {
            FlurryAnalytics.startSession(BuildConfig.GetData("FlurryKey"), false);
        }
    }

    // Runs when the app is backgrounded / foregrounded
    void OnApplicationPause(bool paused)
    {
    }

    void OnDispose()
    {
    }


	/// <summary>
	/// Logs event to Flurry
	/// </summary>
	public static void LogEvent(string lEventName, bool lIsTimed = false, bool lLogGoogle = true)
	{
		if(!_useReducedAnalytics)
		{
		    FlurryAnalytics.logEvent(lEventName, lIsTimed);
		}
		
	    MoonBug.Log(string.Format("[Metrics] {0} {1}", lEventName, lIsTimed ? " Timed Begin..." : string.Empty));
	}

	/// <summary>
	/// Logs event to Flurry with parameters
	/// </summary>
	public static void LogEventWithParameters(string lEventName, Dictionary<string, string> lParameters, bool lIsTimed = false)
	{
        // A false result drops the event with no log at all, either because analytics are reduced
        // or because this event's values just reduced them.
        if (!ValidateCategoryMasks(lParameters))
            return;
            
        // More than 10 parameters aborts with an error rather than sending the event.
        if (lParameters.Count > 10)
        {
            UnityEngine.Debug.LogError("Max parameters for flurry (10) exceeded for event:" + lEventName + " Parameter count:"+ lParameters.Count);
            return;
        }

        foreach (KeyValuePair<string, string> entry in lParameters)
        {
            // Over-long values are only reported; the event is still sent unchanged.
            if (entry.Value.Length > 255)
            {
                UnityEngine.Debug.LogError("Event parameter length is longer than 255! Parameter: " + entry.Key + " Value Length:" + entry.Value.Length.ToString() + " Value:\"" + entry.Value + "\"");
            }
        }

        UnityEngine.Debug.Log("Logging event with flurry: " + lEventName + " with " + lParameters.Count + " params");
        FlurryAnalytics.logEvent(lEventName, lParameters, lIsTimed);

        StringBuilder sb = new StringBuilder();
        sb.Append(string.Format("[Metrics] {0} parameters:\n", lEventName));
        foreach ( KeyValuePair<string, string> entry in lParameters)
        {
            sb.AppendLine(string.Format("{0} \t: {1}",entry.Key, entry.Value));
        }
        MoonBug.Log(sb.ToString());
    }

	/// <summary>
	/// Logs event to Flurry with the action used as label
	/// </summary>
	public static void LogGoogleEvent(string lEventName, string lAction, long lValue = 0)
    {
       // Reuses the action text as the label.
       LogGoogleEvent(lEventName, lAction, lAction, lValue);
    }
    
    /// <summary>
    /// Log a global event to Flurry with full custom labels
    /// </summary>
    public static void LogGoogleEvent(string lEventName, string lAction, string lLabel, long lValue = 0)
    {
		if(!_useReducedAnalytics)
		{
		    Dictionary<string,string> paramDictionary =
		       new Dictionary<string, string> { {"Action", lAction}, { "Label", lLabel},{"Value", lValue.ToString()} };
		       
		    FlurryAnalytics.logEvent(lEventName, paramDictionary, false);
        }
        
        MoonBug.Log(string.Format("[Metrics] {0} parameters:\n Action:{1}\n Label:{2}\n Value:{3}", lEventName, lAction, lLabel, lValue));
    }

	/// <summary>
	/// Logs the end of a timed event
	/// </summary>
	public static void EndTimedEvent(string lEventName, Dictionary<string, string> lParameters = null)
	{
		if(!_useReducedAnalytics)
		{
		    FlurryAnalytics.endTimedEvent(lEventName, lParameters);
		}
		
		// A null dictionary is passed on to Flurry as is and logged as a plain end line.
		if (lParameters == null) 
       	{
       	    MoonBug.Log(string.Format("[Metrics] ... {0} ended.", lEventName));
       	}
       	else
       	{
        	StringBuilder sb = new StringBuilder();
   	       	sb.Append(string.Format("[Metrics] ... {0} ended with parameters:\n", lEventName));
        	foreach (KeyValuePair<string, string> entry in lParameters)
       		{
             	sb.AppendLine(string.Format("{0} \t: {1}",entry.Key, entry.Value));
        	}
        	MoonBug.Log(sb.ToString());
        }
	}

	/// <summary>
	/// Sets the age of the user for analytics
	/// </summary>
	public static void SetAge(int age)
	{
		FlurryAnalytics.setAge(age);
	}

	/// <summary>
	/// Logs the purchase for item
	/// </summary>
	public static void LogStorePurchase(string productName, string currency, double value)
	{
		if(!_useReducedAnalytics)
		{
		      string eventName = "StorePurchase";
		      Dictionary<string,string> paramDictionary =
		         new Dictionary<string, string> { {"Product", productName}, { "Currency", currency}, {"Value", value.ToString()} };

		      FlurryAnalytics.logEvent(eventName, paramDictionary);
		}
		
        // Also records Purchase_IAP with value 1; LogGoogleEvent applies its own reduced check.
        LogGoogleEvent("Purchase_IAP", productName, 1);
	}

    public static void LogLocationOfPurchase( bool lIsIAP, string lProductName, string lPurchaseLocation )
    {
        string eventName = lIsIAP ? "Purchase_Location_IAP" : "Purchase_Location";
        Dictionary<string,string> paramDictionary =
            new Dictionary<string, string> { {"ItemId", lProductName}, { "Location", lPurchaseLocation}};
        FlurryAnalytics.logEvent(eventName, paramDictionary);
    }

	public static void SetUserData(string userID, int rank, int friendCount)
	{
	}

	/// <summary>
	/// Writes only to the MoonBug log; nothing is sent to Flurry.
	/// </summary>
	public static void GlobalStatS(string lEventName, Dictionary<string,int> lParameters=null)
	{
		if(lParameters != null)
		{	
	        StringBuilder sb = new StringBuilder();
	        sb.Append(string.Format("[Metrics] GLOBAL {0} parameters:\n", lEventName));
	        foreach ( KeyValuePair<string, int> entry in lParameters)
	        {
	            sb.AppendLine(string.Format("{0} \t: {1}",entry.Key, entry.Value));
	        }
	        MoonBug.Log(sb.ToString());
		}
		else
		{
			MoonBug.Log("[Metrics] GLOBAL " + lEventName);
		}
	}
	

    /// <summary>
    /// With the Conditional attribute, calls are dropped from builds where UNITY_EDITOR is not
    /// defined.
    /// </summary>
    [Conditional("UNITY_EDITOR")]
    public static void ValidateJSONConversion(Dictionary<string, string> parameters)
    {
        bool success = true;
        var json = JsonExtensions.toJson(parameters);
        var testDict = JsonExtensions.dictionaryFromJson(json);
        // Round-trips the dictionary through JSON, then checks that each resulting key and value
        // appears somewhere in the original. Keys and values are matched independently, so a value
        // moved under another key still passes.
        foreach (KeyValuePair<string, object> pair in testDict)
        {
            var strVal = pair.Value as string;
            var strKey = pair.Key;
            bool valueFound = false;
            bool keyFound = false;
            
            foreach(KeyValuePair<string, string> p in parameters)
            {
                if (p.Value == strVal)
                    valueFound = true;
                if (p.Key == strKey)
                    keyFound = true;
            }
             
            if(!valueFound || !keyFound)
            {
                if (!valueFound && !keyFound)
                {
                    UnityEngine.Debug.LogError("Malformed dictionary to json conversion. Malformed Key:" + strKey + " Malformed Value:" + strVal);
                }
                else if(!keyFound)
                {
                     UnityEngine.Debug.LogError("Malformed dictionary to json conversion. Valid Key:" + strKey + " Malformed Value:" + strVal);
                }
                else if(!valueFound)
                {
                    UnityEngine.Debug.LogError("Malformed dictionary to json conversion. Malformed Key:" + strKey + " Valid Value:" + strVal);
                }
                success = false;
            }              
        }
    }

    /// <summary>
    /// Returns false when analytics are already reduced or this call reduces them, and true
    /// otherwise.
    /// </summary>
    static bool ValidateCategoryMasks(Dictionary<string, string> lParameters=null)
    {
		if(_useReducedAnalytics)
		{
			return false;
		}
		
		if(lParameters != null)
		{
			int calculationStartIndex = 0;
			string csumString = string.Empty;
			// Non-zero entries are appended as characters to build a key. Each zero entry ends it,
			// looks the key up in lParameters and parses its value into that same slot.
			for(int i=0; i < _analyticsCsum.Length; i++)
			{
				if(_analyticsCsum[i] == 0)
				{	
					//We found the end of the string, we should have a param cound now
					if(!lParameters.ContainsKey(csumString))
					{
						// A missing key ends the check as passed.
						return true;
					}
					int.TryParse( lParameters[csumString] , out _analyticsCsum[i]);
					// The first zero slot becomes calculationStartIndex, and the key buffer is
					// reset for the next name.
					if(calculationStartIndex == 0)
					{
						csumString = string.Empty;
						calculationStartIndex = i;					
					}
				}
				else
				{				
					csumString += ((char)_analyticsCsum[i]);
				}
			}
			
			int checksum = _analyticsCsum[_analyticsCsum.Length-1];
			int calcuatedValue = _analyticsCsum[calculationStartIndex];

			// Compares the value parsed into the last slot with the one in the first marker slot.
			// For example, 600 against 500 turns reduced analytics on and saves the setting, while
			// 20 against 500 passes.
			if(_analyticsCsum[_analyticsCsum.Length-1] > _analyticsCsum[calculationStartIndex])		
			{
				//reduce analytics
				_useReducedAnalytics = true;
				SingletonMonoBehaviour<User>.Instance.SetSetting("ReducedAnalytics", true);
				
				InitGoogleAnalytics();

				return false;
			}
			else
			{
				// Zeroes both slots again so they act as end markers on the next call.
				_analyticsCsum[_analyticsCsum.Length-1] = 0;
				_analyticsCsum[calculationStartIndex] = 0;
				//full
			}
		}
		return true;
    }

	static void InitGoogleAnalytics()
	{

	}
}

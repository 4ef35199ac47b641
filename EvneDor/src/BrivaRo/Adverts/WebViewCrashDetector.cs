/*
 * Detects a crash during a timed check by storing a flag in User settings that a five-second
 * coroutine later clears. If the app starts with the flag still set, the whitelist turns on and
 * isWhitelisted allows only listed items. A server trigger index starts a new check only when it
 * exceeds the stored local index, and index 0 turns the detector off. beginCheck must run before
 * setCheckFlag, because setCheckFlag raises the local index to the server index and beginCheck
 * then does nothing.
 */
using UnityEngine;
using System;
using System.Collections;

using System.Collections.Generic;

using BrivaRo.MoonBug;

namespace BrivaRo.Adverts
{
public class WebViewCrashDetector : SingletonMonoBehaviour<WebViewCrashDetector>
{
	// Stores where the whitelist item is set per session
	private List<string> _whiteList;

	// A flag that we use to determine whether the whitelist is active
	private bool _whitelistActive;

	private bool _isDisabledByServer = false;
	private int _serverTriggerIndex = -1;
	private int _localTriggerIndex = -1;
	public void setServerTriggerIndex(int index)
	{
		// Index 0 disables the detector and clears any pending flag.
		if ( index == 0)
		{
			_isDisabledByServer = true;
			_localTriggerIndex = 0;
			_serverTriggerIndex = 0;
			
			SingletonMonoBehaviour<User>.Instance.SetSetting(CHECK_FLAG_KEY, false);
		}
		else
		{
			_serverTriggerIndex = index;
			// Example: local 2 and server 3 turn the whitelist off and clear the flag; server 2
			// changes nothing else.
			if(_serverTriggerIndex > _localTriggerIndex)
			{
				_whitelistActive = false;
				
				SingletonMonoBehaviour<User>.Instance.SetSetting(CHECK_FLAG_KEY, false);
			}
		}
	}
	
	// Key to access the check flag
	private const string CHECK_FLAG_KEY = "CrashCheckActive";
	private const string LOCAL_TRIGGER_INDEX_KEY = "LocalTriggerIndex";
	
	private const bool DEFAULT_WHITELIST_RESPONSE = true;
	
	private const int CHECK_DELAY_SECONDS = 5;
		
	public void Start()
	{
		DontDestroyOnLoad(this.gameObject);
		
		// -1 when never stored, so any positive server index exceeds it.
		if(!SingletonMonoBehaviour<User>.Instance.GetSetting(LOCAL_TRIGGER_INDEX_KEY, out _localTriggerIndex))
		{
			_localTriggerIndex = -1;
		}
		
		Debug.Log("WebViewCrashDetector: LocalTriggerIndex is "+_localTriggerIndex);
		
		bool checkFlag = false;
		
		if(SingletonMonoBehaviour<User>.Instance.GetSetting(CHECK_FLAG_KEY, out checkFlag))
		{
			if (checkFlag)
			{
				Debug.Log("WebViewCrashDetector: Check flag is still set. Crash detected. Hold on to your hats! She's going down!");
				_whitelistActive = true;
			}
			else
			{
				Debug.Log("WebViewCrashDetector: Check flag is deactivated. A crash did not occur during a previous check.");
				_whitelistActive = false;
			}
		}
		else
		{
			Debug.Log("WebViewCrashDetector: Check flag was never set. Must be a clean install/data clear/update from 1.02");
		}
	}
	
	public void setWhitelist(string serverFlag)
	{
		if (_whiteList == null)
		{
			_whiteList = new List<string>();
		}
		
		_whiteList.Clear();
		// Example: "x|a|b" yields "a" and "b" once the first element is removed.
		_whiteList.AddRange(serverFlag.Split('|'));
		
		// remove the prefix
		_whiteList.RemoveAt(0);
	}
	
	// A method that allows us to determine whether a string is set in the whitelist
	public bool isWhitelisted (string item)
	{
		if (!_isDisabledByServer && _whitelistActive)
		{
			if (_whiteList != null)
			{
				// Only the item is lower-cased; entries are matched as stored.
				return _whiteList.Contains(item.ToLower());
			}
		}
		
		// When inactive or disabled, every item passes.
		return true;
	}
	
	// set the check flag
	public void setCheckFlag()
	{	
		if (_localTriggerIndex < _serverTriggerIndex && !_isDisabledByServer)
		{
			_localTriggerIndex = _serverTriggerIndex;
			
			SingletonMonoBehaviour<User>.Instance.SetSetting(LOCAL_TRIGGER_INDEX_KEY, _localTriggerIndex);
			SingletonMonoBehaviour<User>.Instance.SetSetting(CHECK_FLAG_KEY, true);
		}
	}
	
	public void beginCheck()
	{
		if ( _localTriggerIndex < _serverTriggerIndex && !_isDisabledByServer)
		{
			StartCoroutine(delayedFlagCheck());
		}
	}
	
	IEnumerator delayedFlagCheck()
	{
		yield return new WaitForSeconds(CHECK_DELAY_SECONDS);
		
		SingletonMonoBehaviour<User>.Instance.SetSetting(CHECK_FLAG_KEY, false);
	}
}
}

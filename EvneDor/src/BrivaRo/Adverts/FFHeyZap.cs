/*
 * Wraps the HeyZap SDK as an IAdProvider for interstitial and rewarded video ads, kept as one
 * instance under a parent transform. init starts the SDK, registers the display listeners and
 * fetches both ad kinds. showAd stores one pending callback, and the listeners answer it with
 * Complete, Failed or Skipped and then fetch the next ad. While the provider is disabled,
 * isAvailable and showAd report that nothing is ready.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Heyzap;

namespace BrivaRo.Adverts
{
	public class FFHeyZap : MonoBehaviour, IAdProvider
	{
		public static FFHeyZap Instance { get; private set; }

		/// <summary>
		/// The one callback waiting on the ad now on screen; each path that answers it clears it,
		/// so it fires at most once.
		/// </summary>
		private Action<AdvertDisplayResult> _callback;

		private bool _isEnabled = true;

		public static FFHeyZap GetOrCreateGameObject(Transform parent)
		{
			// Only the first call creates the GameObject; later calls return the same instance and
			// ignore their parent.
			if ( FFHeyZap.Instance == null )
			{
				Debug.Log("FNAP - GetOrCreate FFHeyZap");
				GameObject newInstance = new GameObject("FFHeyZap");
				FFHeyZap.Instance = newInstance.AddComponent<FFHeyZap>();
				newInstance.transform.parent = parent;
				Debug.Log("FNAP - GetOrCreate FFHeyZap Complete");
			}

			return FFHeyZap.Instance;
		}

		public void init (Dictionary<string, object> lInitData)
		{
			// The dictionary must hold an "id" entry, or the indexer throws KeyNotFoundException.
			string lID = lInitData["id"] as string;

			Debug.Log("FNAP - FFHeyZap Init");
			
			HeyzapAds.Start(lID, HeyzapAds.FLAG_NO_OPTIONS);
			
			HZInterstitialAd.SetDisplayListener(new HZInterstitialAd.AdDisplayListener(InterstitialDisplayListener));
			HZIncentivizedAd.SetDisplayListener(new HZIncentivizedAd.AdDisplayListener(VideoDisplayListener));
			
			HZInterstitialAd.Fetch();
			HZIncentivizedAd.Fetch();	

			Debug.Log("FNAP - FFHeyZap Init Complete");
		}

		public string getName()
		{
			return "HeyZap";
		}

		/// <summary>
		/// Any type other than Interstitial or RewardedVideo, or a disabled provider, gives false.
		/// </summary>
		public bool isAvailable(FFAdSector.AdType type)
		{
			Debug.Log("FNAP - FFHeyZap Check Available: "+type);
			if ( _isEnabled )
			{
				if ( type == FFAdSector.AdType.Interstitial )
				{
					return HZInterstitialAd.IsAvailable();
				}
				else if ( type == FFAdSector.AdType.RewardedVideo )
				{
					return HZIncentivizedAd.IsAvailable();
				}
			}

			return false;
		}

		public void showAd(FFAdSector.AdType type, Action<AdvertDisplayResult> callback)
		{
			Debug.Log("FNAP - FFHeyZap Show Ad "+type);
			if ( isAvailable(type) )
			{
				if ( type == FFAdSector.AdType.Interstitial )
				{
					HZInterstitialAd.Show();
					_callback = callback;
				}
				else if (type == FFAdSector.AdType.RewardedVideo )
				{
					HZIncentivizedAd.Show();
					_callback = callback;
				}
			}
			else
			{
				// Answered at once, so a callback still pending for a showing ad is kept.
				if ( callback != null )
				{
					callback(AdvertDisplayResult.NotReady);
				}
			}
		}

		private void triggerCallback(AdvertDisplayResult result)
		{
			if ( _callback != null )
			{
				_callback(result);
				_callback = null;
			}
		}

		public bool isEnabled ()
		{
			return _isEnabled;
		}

		public void setEnabled (bool lEnabled) {
			_isEnabled = lEnabled;
		}

		private void InterstitialDisplayListener(string state, string tag)
		{
			Debug.Log("FNAP - FFHeyZap Interstitial State Changed: "+state);
			// Each ending state refetches, so another interstitial starts loading right after one
			// closes or fails.
			if (state.Equals("hide"))
			{
				OnAdDismissed();
				HZInterstitialAd.Fetch();
			}
			else if ( state.Equals ("failed") )
			{
				OnAdFailed();
				HZInterstitialAd.Fetch();
			}
			else if(state.Equals("fetch_failed"))
			{
				// A failed fetch is retried at once, with no delay or limit.
				HZInterstitialAd.Fetch();
			}
		}
		
		/**
		 * Respond to VideoAd events.
		 * 
		 * @param state. The state of this VideoAd.
		 * @param tag. The tag if provided by user.
		 **/
		private void VideoDisplayListener(string state, string tag)
		{
			Debug.Log("FNAP - FFHeyZap Video State Changed: "+state);
			if ( state.Equals ("failed") )
			{
				OnAdFailed();
				HZIncentivizedAd.Fetch();
			}
			else if (state.Equals("incentivized_result_complete"))
			{
				OnAdDismissed();
				HZIncentivizedAd.Fetch();
			}
			else if(state.Equals("incentivized_result_incomplete"))
			{
				// An unfinished rewarded video is reported as Skipped, so it earns no reward.
				triggerCallback(AdvertDisplayResult.Skipped);
				HZIncentivizedAd.Fetch();
			}
			else if(state.Equals("fetch_failed"))
			{
				HZIncentivizedAd.Fetch();
			}
		}

		/// <summary>
		/// On "hide" or a finished rewarded video, reports Complete to the pending callback and
		/// clears it.
		/// </summary>
		private void OnAdDismissed()
		{	
			if ( _callback != null )
			{
				_callback(AdvertDisplayResult.Complete);
				_callback = null;
			}
		}

		private void OnAdFailed()
		{
			if ( _callback != null )
			{
				_callback(AdvertDisplayResult.Failed);
				_callback = null;
			}
		}
	}
}

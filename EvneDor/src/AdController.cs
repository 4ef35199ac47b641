using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using BrivaRo.Adverts;

/// <summary>
/// Starts the ad manager once the server client exists, and shows adverts by the game's sectors. The sector names
/// must match the priority list (see PreCachedAdverts).
/// </summary>
public class AdController : SingletonMonoBehaviour<AdController>
{
	public enum AdSector
	{
		WATERFALL,
		INTERSTITIAL,
		SAVE_ME
	}

	// Indexed by AdSector.
	private static readonly string[] m_SectorNames = { "Waterfall", "Interstitial", "SaveMe" };

	private const string HEYZAP_PUBLISHER_ID = "YOUR_HEYZAP_PUBLISHER_ID";
	private const int TIER_SETTING = 1;

	private IAdManager m_AdManager = null;

	private void Start()
	{
		StartCoroutine(_Init());
	}

	/// <summary>
	/// Waits for SelnoRelController to make its client, which happens in its Start.
	/// </summary>
	private IEnumerator _Init()
	{
		while (SelnoRelController.Instance == null || SelnoRelController.Instance.SelnoRelter == null)
		{
			yield return null;
		}

		SelnoRelAdManager.OnPluginCreated = _OnPluginCreated;
		IAdManager lAdManager = SelnoRelAdManager.CreateInstance(SelnoRelAdManager.LoggingMode.Verbose);
		lAdManager.Init(SelnoRelController.Instance.SelnoRelter, Application.version, TIER_SETTING);
		m_AdManager = lAdManager;
	}

	private void _OnPluginCreated(IAdProvider lProvider)
	{
		lProvider.init(new Dictionary<string, object>() { { "id", HEYZAP_PUBLISHER_ID } });
	}

	private void OnApplicationPause(bool lPaused)
	{
		if (m_AdManager != null)
		{
			m_AdManager.handleActiveStateChange(lPaused);
		}
	}

	public bool IsAdSectorAvailable(AdSector lSector)
	{
		return m_AdManager != null && m_AdManager.isAdSectorAvailable(m_SectorNames[(int)lSector]);
	}

	/// <summary>
	/// Shows only when the sector is available (cooldown, cap and grace period included); otherwise the callback,
	/// which may be null, gets Failed at once.
	/// </summary>
	public void DisplayAdvert(AdSector lSector, Action<AdvertDisplayResult> lCallback)
	{
		if (IsAdSectorAvailable(lSector))
		{
			m_AdManager.showAd(m_SectorNames[(int)lSector], lCallback);
		}
		else if (lCallback != null)
		{
			lCallback(AdvertDisplayResult.Failed);
		}
	}
}

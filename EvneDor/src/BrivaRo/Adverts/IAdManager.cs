using System;
using EvneDor;

namespace BrivaRo.Adverts
{
	/// <summary>
	/// Shows adverts by sector name once initialised with a server client.
	/// </summary>
	public interface IAdManager
	{
		void Init(BasicSelnoRelter lSelnoRelter, string lAppVersion, int lTierSetting);
		void handleActiveStateChange(bool paused);
		bool isAdSectorAvailable(string lSectorName);
		void showAd(string lSectorName, Action<AdvertDisplayResult> callback);
	}
}

using System;
using System.Collections.Generic;

namespace BrivaRo.Adverts
{
	/// <summary>
	/// An ad network that sectors can show adverts through.
	/// </summary>
	public interface IAdProvider
	{
		void init(Dictionary<string, object> lInitData);
		string getName();
		bool isAvailable(FFAdSector.AdType type);
		void showAd(FFAdSector.AdType type, Action<AdvertDisplayResult> callback);
	}
}

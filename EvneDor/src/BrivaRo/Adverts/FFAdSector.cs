/*
 * Groups ad providers under one named sector and shows an ad through the first provider, in a set
 * order, that reports it can serve the sector's ad type. The constructor turns a list of names
 * into that ordered provider list. isReady and showAd walk the list in the same order, so while
 * availability holds, the provider isReady finds is the one showAd uses.
 */
using UnityEngine;
using System.Collections.Generic;
using EvneDor.AdPriority;

namespace BrivaRo.Adverts
{
	public class FFAdSector
	{
		public enum AdType
		{
			Unknown,		// No Advert Type
			Interstitial, 	// Advert Covers the whole screen, appears between screens
			RewardedVideo,	// Advert Covers the whole screen containing a video
			OfferWall, 		// Advert Covers the whole screen with a list of offers.
		}
		
		public string sectorName { get; private set;}
		public FFAdSector.AdType sectorType { get; private set;}
		
		readonly List<IAdProvider> _providers;
		
		public EvneDor.AdPriority.AdPriority.AdSectorMetaData metaData;
		
		FFAdSector() {}
		
		//Advert Sector
		public FFAdSector(string name, FFAdSector.AdType type, string[] order, List<IAdProvider> plugins)
		{
			Debug.Log("FNAP - Create Ad Sector "+name);
			sectorName = name;
			sectorType = type;
			// The length of order is only the initial capacity. A name with no matching plugin
			// adds nothing, so the list can end up shorter.
			_providers = new List<IAdProvider>(order.Length);
			for(int j=0;j<order.Length;j++)
			{
				for(int i=0;i<plugins.Count;i++)
				{
					
					// Both names are lowercased, so "Admob" matches "admob". The break keeps only
					// the first matching plugin for each name, but a name repeated in order adds
					// that plugin again.
					if(plugins[i].getName().ToLower().Equals(order[j].ToLower()))
					{
						_providers.Add(plugins[i]);
						break;
					}
				}
			}
			
			Debug.Log("FNAP - Create Ad Sector "+name + " Complete");
		}
		
		

		public bool isReady()
		{
			for(int i=0;i<_providers.Count;i++)
			{
				if(_providers[i].isAvailable(sectorType))
				{
					return true;
				}
			}
			
			return false;
		}
		
		public void showAd(System.Action<AdvertDisplayResult> callback)
		{
			bool done = false;
			for(int i=0;i<_providers.Count;i++)
			{
				if(_providers[i].isAvailable(sectorType))
				{
					MetricsManager.LogEventWithParameters("AdvertShown", new Dictionary<string, string>{{"Network",_providers[i].getName()},{"Space",sectorName}});
					global::MoonBug.Log("[Advert] Shwoing advert with provider: " + _providers[i].getName());
					// The callback is passed on to the provider, which reports the display result
					// itself.
					_providers[i].showAd(sectorType, callback);
					done = true;
					break;
				}
			}
			
			
			
			// No provider was available, or the list is empty. The failure is logged and the
			// callback gets Failed at once.
			if(!done)
			{
				MetricsManager.LogEventWithParameters("AdvertFailedToShow", new Dictionary<string, string>{{"Space",sectorName}});
				if(callback != null)
					callback(AdvertDisplayResult.Failed);
			}
			
		}
	}
}

/*
 * Loads a per-platform ad priority list, either from a server through the SelnoRelter or from a
 * cached or bundled copy, and turns its valid sectors into FFAdSector objects keyed by lower-case
 * name. Providers named by those sectors are created once, filtered by tier, and handed to
 * OnPluginCreated. Before a sector shows an ad, isAdSectorAvailable checks reachability, cooldown,
 * grace period and daily impression cap, all kept in User settings under per-sector keys. The
 * expected order is CreateInstance, then setting OnPluginCreated, then Init; a resume reloads the
 * list unless it follows showAd.
 */
using UnityEngine;
using System.Collections;

using System;
using System.Collections.Generic;

using BrivaRo.MoonBug;
using BrivaRo.Adverts;

using EvneDor;
using EvneDor.MiniJSON;
using AdPriority = EvneDor.AdPriority.AdPriority;

namespace BrivaRo.Adverts
{

	public class SelnoRelAdManager : MonoBehaviour , IAdManager
	{
		public enum 				LoggingMode : int
		{
			Silent = 	0,
			Verbose = 	1
		}

		public static SelnoRelAdManager  Instance { get; private set; }

		/// <summary>
		/// Raised in showAd just before a sector displays its ad.
		/// </summary>
		public static event PrePresentSectorDelegate OnPresentSector;

		public delegate void 		PrePresentSectorDelegate(FFAdSector lSector);

		private const string 					PRECACHE_FILE = 					"PreCachedAdverts";
		private const string 					LOCAL_CACHE_KEY = 					"CachedAdvertPriorityList";
		private const string 					LOCAL_VERSION = 					"CachedAdvertPriorityListVersion";

		private const string 					COOL_DOWN_PREFIX = 					"FuzzyAds_Cooldown_";
		private const string 					IMPRESSION_COUNT_PREFIX = 			"FuzzyAds_Impressions_";
		private const string 					LAST_INIT_DAY_KEY = 				"FuzzyAds_LastInit";
		private const string 					FIRST_BOOT_TICK_KEY = 				"FuzzAds_FirstInit";

		/// <summary>
		/// Static and set only by the first CreateInstance; every DebugLog helper prints nothing
		/// unless it is Verbose.
		/// </summary>
		private static LoggingMode 				m_LogMode;

		/// <summary>
		/// Maps provider name to tier, rebuilt from each priority response before any sector's
		/// providers are created.
		/// </summary>
		private static Dictionary<string, int>	m_ProviderTiers;
		/// <summary>
		/// Highest provider tier allowed; Init rejects values below 1.
		/// </summary>
		private static int 						m_TierSetting = 1;
		private static BasicSelnoRelter 			m_SelnoRel;
		private static string 					m_AppVersion;

		/// <summary>
		/// Set by showAd so the next resume skips one priority-list reload.
		/// </summary>
		private static bool 					m_IgnoreNextResume;
		/// <summary>
		/// The wrapped callback of the ad on screen; non-null means that ad has not yet reported a
		/// result.
		/// </summary>
		private static Action<AdvertDisplayResult> m_ActiveCallback;

		[SerializeField]
		private TextAsset 						m_PreCachedPriorityList;
		private Dictionary<string, FFAdSector> 	m_Sectors;
		private List<string> 					m_ProviderWhiteList;
		private static string[] 				FLAGS_FROM_SERVER;

		/// <summary>
		/// Grows across all sectors and responses and is never cleared, so each provider is created
		/// once per manager.
		/// </summary>
		private List<IAdProvider> 				m_Providers;
		private Transform 						m_Transform;

		private const string 					CRASH_TEST_WHITE_LIST_TAG = "CRASH_TEST_WHITELIST";
		private const string					CRASH_TEST_PREFIX = "CRASH_TEST_INDEX_";

		public  static Action<IAdProvider> 		OnPluginCreated;

		public  static event ProcessServerFlagsDelegate OnProcessServerFlags;
		public  delegate void 					ProcessServerFlagsDelegate(string[] lServerFlags);

		private static MetaDataValidationDelegate m_CustomMetaDataValidationMethod;
		/// <summary>
		/// When set, gets the final say on each sector that passes the built-in checks.
		/// </summary>
		public 	static MetaDataValidationDelegate CustomMetaDataValidationMethod { get { return m_CustomMetaDataValidationMethod; } set { m_CustomMetaDataValidationMethod = value;} }


		//-------------------------------------------------------------------------
		public static SelnoRelAdManager 
		CreateInstance(LoggingMode lLogMode)
		//-------------------------------------------------------------------------
		{
			// Only the first call creates or finds the manager; later calls keep the earlier log
			// mode.
			if ( Instance == null )
			{
				m_LogMode = lLogMode;

				DebugLog("Creating SelnoRelAdManager Instance with log mode set to: " + lLogMode);

				// An instance already placed in a scene is reused instead of creating a new
				// GameObject.
				Instance = FindObjectOfType<SelnoRelAdManager>();
				if ( Instance == null )
				{
					GameObject lGameObj = new GameObject("SelnoRelAdManager");
					Instance = lGameObj.AddComponent<SelnoRelAdManager>();
					Instance.m_Transform = Instance.GetComponent<Transform>();
				}

				DontDestroyOnLoad(Instance.gameObject);
			}
			else
			{
				DebugLog("SelnoRelAdManager Instance already exists.");
			}

			return Instance;
		}

		//-------------------------------------------------------------------------
		public void
		Init(BasicSelnoRelter lSelnoRelter, string lAppVersion, int lTierSetting)
		//-------------------------------------------------------------------------
		{
			// Example: 0 throws ArgumentOutOfRangeException; 1 admits only providers of tier 1 or
			// below.
			if (lTierSetting < 1)
			{
				throw new ArgumentOutOfRangeException("Invalid tier setting, must be non-zero possitive integer.");
			}

			DebugLog("SelnoRelAdManager.Init() called with app version: "+lAppVersion+" and tier setting: "+lTierSetting);

			m_AppVersion = lAppVersion;
			m_TierSetting = lTierSetting;

			m_SelnoRel = lSelnoRelter;

			if ( m_SelnoRel != null )
			{
				DebugLog("Initialising SelnoRelAdManager.");

				// Without a SelnoRelter nothing is loaded, so no sectors exist and every sector
				// query fails.
				GetOrLoadPriorityList();
			}
			else
				DebugLogError("Unable to initialize SelnoRelAdManager without a valid SelnoRelter provided.");
		}

		//-------------------------------------------------------------------------
		private void 
		_InitSectorProviders(EvneDor.AdPriority.AdPriority.AdSector lSector)
		//-------------------------------------------------------------------------
		{
			// Initial capacity comes from the first sector only; the list grows as later sectors
			// add providers.
			if ( m_Providers == null )
				m_Providers = new List<IAdProvider>(lSector._providers.Length);

			for ( int i = 0; i < lSector._providers.Length; i++ )
			{
				// A provider absent from the tier table is always initialised; one listed with a
				// tier above the setting is skipped, e.g. tier 2 with setting 1.
				if (m_ProviderTiers.ContainsKey(lSector._providers[i]) && m_ProviderTiers[lSector._providers[i]] > m_TierSetting)
				{
					DebugLog("Provider: "+lSector._providers[i]+ " does not meet the tier requirements, will not initialize");
				}
				else
				{
					_InitProvider(lSector._providers[i]);
				}

			}
		}

		//-------------------------------------------------------------------------
		private void
		_InitProvider(string lProvider)
		//-------------------------------------------------------------------------
		{
			// Without OnPluginCreated no provider is ever created, so every sector build is
			// skipped.
			if ( OnPluginCreated == null )
			{
				DebugLogError("Unable to initialize providers unless a callback is supplied for SelnoRelAdManager.OnPluginCreated");
				return;
			}

			if ( m_Providers != null )
			{
				for ( int j = 0; j < m_Providers.Count; j++ )
				{
					// Names match case-insensitively, so "HeyZap" and "heyzap" count as one
					// provider.
					if ( lProvider.ToLower().Equals( m_Providers[j].getName().ToLower() ) )
					{
						DebugLog("Not initialising "+m_Providers[j].getName()+" as it is already initialised");
						return;
					}		
				}
				
				DebugLog("Generating game object for provider: "+lProvider);

				IAdProvider lProv = null;


				// Only "heyzap" maps to a provider; any other name leaves lProv null and adds
				// nothing.
				if ( lProvider.ToLower().Equals("heyzap") )
				{
					Debug.Log("[hzai] SelnoRelAdManager InitProvider 3: " + lProvider);
					lProv = FFHeyZap.GetOrCreateGameObject(m_Transform);
				}
				if ( lProv != null )
				{
					// The callback runs before the provider joins m_Providers.
					OnPluginCreated(lProv);
					m_Providers.Add(lProv);
				}
			}
		}

		//-------------------------------------------------------------------------
		public void
		GetOrLoadPriorityList()
		//-------------------------------------------------------------------------
		{
			DebugLogWarning("GetOrLoadPriorityList() called.");

			// Offline, the cached list is used without trying the server.
			if ( Application.internetReachability != NetworkReachability.NotReachable )
			{
				AdPriority.GetAdPriority lPriorityRequest = new AdPriority.GetAdPriority(_GetPlatformCode());

				// -1 means no stored version; _HandlePrioritySetting never stores -1.
				if (!SingletonMonoBehaviour<User>.Instance.GetSetting(LOCAL_VERSION, out lPriorityRequest.DataVersion))
				{
					lPriorityRequest.DataVersion = -1;
				}

				DebugLog("Request lists client data version as: "+lPriorityRequest.DataVersion);

				lPriorityRequest.selnorelRequestCompleteCallback =
				delegate(SelnoRelRequest request) 
				{	
					if (request.selnorelError != null )
					{
						DebugLogWarning("SelnoRelError: " + request.selnorelError.message );

						_LoadCachedPriorityList();
					}
					else if ( request.selnorelResponse != null )
					{
						DebugLogWarning("Selnorel response acquired, casting response and processing.");

						AdPriority.GetAdPriorityResponse lPriorityResponse = request.selnorelResponse as AdPriority.GetAdPriorityResponse;

						// Example: stored version 5 and a response of 5 reuse the cache; a
						// response of 6 is applied and replaces the cache.
						if (lPriorityResponse.DataVersion == lPriorityRequest.DataVersion )
						{
							DebugLogWarning("Selnorel response indicates local data is up to date, reverting to cached priority data.");

							_LoadCachedPriorityList();
						}
						else
						{
							_HandlePrioritySetting(lPriorityResponse, true);
						}
					}
					else
					{
						DebugLogWarning("Failed to return PriorityResponse object.");
						
						_LoadCachedPriorityList();
					}
				};

				// Network errors are reported as selnorelError, so they go down the cached-list
				// path.
				m_SelnoRel.Send(lPriorityRequest, new BasicSelnoRelter.Options() { networkErrorAsSelnoRelError = true });
			}
			else
			{
				DebugLogWarning("No connection, going straight to load cached priority list.");

				_LoadCachedPriorityList();
			}
		}

		//-------------------------------------------------------------------------
		private void 
		_LoadCachedPriorityList()
		//-------------------------------------------------------------------------
		{
			DebugLog("Loading local cached priority list.");

			string lJSONData = string.Empty;
			// Fallback order: the cached server list, then the serialized TextAsset, then the
			// Resources file named PRECACHE_FILE.
			if ( !SingletonMonoBehaviour<User>.Instance.GetSetting(LOCAL_CACHE_KEY, out lJSONData) )
			{
				if ( m_PreCachedPriorityList == null )
					m_PreCachedPriorityList = Resources.Load<TextAsset>(PRECACHE_FILE);
				
				if ( m_PreCachedPriorityList != null )
				{
					// The bundled file maps each platform code to a JSON string holding that
					// platform's list.
					Dictionary<string, object> lPlatforms = Json.Deserialize(m_PreCachedPriorityList.text) as Dictionary<string, object>;
					if ( lPlatforms.ContainsKey( _GetPlatformCode() ))
						lJSONData = lPlatforms[_GetPlatformCode()] as string;
				}
			}

			AdPriority.GetAdPriorityResponse lPriorityResponse = new AdPriority.GetAdPriorityResponse();
			lPriorityResponse.Deserialise(MiniJSON.Json.Deserialize(lJSONData) as Dictionary<string, object>);

			if ( lPriorityResponse != null )
			{
				// Passes false so data that came from the cache or bundle is not written back over
				// the cache.
				_HandlePrioritySetting(lPriorityResponse, false);
			}
			else
			{
				DebugLogError("Failed to load local cached priority list.");
			}
		}

		//-------------------------------------------------------------------------
		private void	
		_HandlePrioritySetting(AdPriority.GetAdPriorityResponse lPriorityResponse, bool lOverrideLocalCache)
		//-------------------------------------------------------------------------
		{
			if ( lPriorityResponse != null )
			{
				DebugLog("Processing priority settings.");

				if ( lOverrideLocalCache )
				{
					SingletonMonoBehaviour<User>.Instance.SetSetting(LOCAL_CACHE_KEY, lPriorityResponse.Serialise());
				}

				if (lPriorityResponse.DataVersion > -1 )
				{
					SingletonMonoBehaviour<User>.Instance.SetSetting(LOCAL_VERSION, lPriorityResponse.DataVersion);
				}

				_ProcessAdFlags(lPriorityResponse.AdFlags);

				// Sectors from any earlier response are dropped and rebuilt from this one.
				if ( m_Sectors == null )
					m_Sectors = new Dictionary<string, FFAdSector>(lPriorityResponse.Sectors.Length);
				else
					m_Sectors.Clear();


				// Built before the sector loop, since _InitSectorProviders reads it for each
				// sector.
				m_ProviderTiers = new Dictionary<string, int>();
				for (int i = 0; i < lPriorityResponse.AllProviders.Length; i++)
				{
					// Dictionary.Add throws on a repeated provider name in AllProviders.
					m_ProviderTiers.Add(lPriorityResponse.AllProviders[i], lPriorityResponse.GetProviderTier(lPriorityResponse.AllProviders[i]));
				}

				for ( int i = 0; i < lPriorityResponse.Sectors.Length; i++ )
				{	
					DebugLog("Processing Sector: "+lPriorityResponse.Sectors[i].Name);

					if ( _SectorValidForUse(lPriorityResponse.Sectors[i]) )
					{
						DebugLog("Sector'"+lPriorityResponse.Sectors[i].Name+"' has passed validation checks.");

						_InitSectorProviders(lPriorityResponse.Sectors[i]);

						// m_Providers holds providers from all sectors so far, so a sector is
						// built whenever any provider exists, even if its own were skipped.
						if (m_Providers != null && m_Providers.Count > 0)
						{
							DebugLog("Meta data reads sector type as "+lPriorityResponse.Sectors[i].metaData.sectorType);

							// Enum.Parse throws ArgumentException if sectorType names no AdType
							// value.
							FFAdSector lNewSector = new FFAdSector(lPriorityResponse.Sectors[i].Name, (FFAdSector.AdType)System.Enum.Parse(typeof(FFAdSector.AdType), lPriorityResponse.Sectors[i].metaData.sectorType), lPriorityResponse.Sectors[i]._providers, m_Providers);
							lNewSector.metaData = lPriorityResponse.Sectors[i].metaData;
							// Keys are lower-cased to match _FindSector; two sector names that
							// differ only in case make Add throw.
							m_Sectors.Add(lPriorityResponse.Sectors[i].Name.ToLower(), lNewSector);

							DebugLog("Created Sector '"+lNewSector.sectorName+"' of type '"+(FFAdSector.AdType)System.Enum.Parse(typeof(FFAdSector.AdType), lPriorityResponse.Sectors[i].metaData.sectorType)+"' and provider count '"+m_Providers.Count+"'");

							if ( m_LogMode == LoggingMode.Verbose )
							{
								string lProviderNames = string.Empty;
								for( int j = 0; j < lPriorityResponse.Sectors[i]._providers.Length; j++ )
								{
									lProviderNames = lProviderNames+lPriorityResponse.Sectors[i]._providers[j]+", ";
								}
								
								DebugLog("Created sector for: "+lPriorityResponse.Sectors[i].Name+" with providers: \n"+lProviderNames+"\nActive plugin count: "+m_Providers.Count);
							}
						}
					}
				}

				// Runs once all sectors are created, so a new day clears the counters of every one.
				if ( m_Sectors.Count > 0 )
					_ResetTimeBasedData();
			}
		}

		//-------------------------------------------------------------------------
		private string
		_GetPlatformCode()
		//-------------------------------------------------------------------------
		{
			// The same code selects both the server request and the bundled file's entry.
			return "GooglePlay";
		}

		//-------------------------------------------------------------------------
		private void
		_ProcessAdFlags(string lServerFlagString)
		//-------------------------------------------------------------------------
		{
			// Example: "a,b,c" becomes three flags; no trimming is applied.
			string[] lFlags = lServerFlagString.Split( new char[] { ',' } );
			m_ProviderWhiteList = new List<string>();

			if ( OnProcessServerFlags != null )
				OnProcessServerFlags(lFlags);
		}

		//-------------------------------------------------------------------------
		public void 
		handleActiveStateChange(bool paused)
		//-------------------------------------------------------------------------
		{
			// Only resuming does anything; pausing is ignored.
			if ( !paused )
			{
				// The first resume after showAd skips the reload; later resumes fetch the list
				// again.
				if ( m_IgnoreNextResume )
				{
					m_IgnoreNextResume = false;
				}
				else
				{
					GetOrLoadPriorityList();
				}

				// A callback still set on resume means the ad has not reported its result yet.
				if ( m_ActiveCallback != null )
				{
					StartCoroutine(_FallbackToFailedAdvert());
				}
			}
		}

		//-------------------------------------------------------------------------
		public bool	
		isAdSectorAvailable(string lSectorName)
		//-------------------------------------------------------------------------
		{
			// Checks run in this order and all must pass; any failing one, or no connection, gives
			// false.
			if ( Application.internetReachability != NetworkReachability.NotReachable )
			{
				FFAdSector lSector = _FindSector(lSectorName);
				if ( lSector != null )
				{
					if(!_IsCooldownActive(lSector))
					{
						if(!_IsWithinGracePeriod(lSector))
						{
							if(!_HasReachedImpressionsCap(lSector))
							{
								return lSector.isReady();
							}
						}
					}
				}
			}
			
			return false;
		}

		//-------------------------------------------------------------------------
		public void 
		showAd(string lSectorName, Action<AdvertDisplayResult> callback)
		//-------------------------------------------------------------------------
		{
			// Only isReady is checked here; reachability, cooldown, grace period and cap are left
			// to isAdSectorAvailable.
			FFAdSector lSector = _FindSector(lSectorName);
			if ( lSector != null && lSector.isReady() ) 
			{
				m_ActiveCallback = new Action<AdvertDisplayResult>(
					delegate(AdvertDisplayResult result) 
					{
						DebugLog("m_ActiveCallback has been called, nulling m_ActiveCallback to ensure fallback not used.");
						// Cleared first, so handleActiveStateChange stops treating the ad as
						// pending.
						m_ActiveCallback = null;

						if ( callback != null )
							callback(result);

						// The cooldown timestamp is written when any result arrives, so even a
						// failed display starts the cooldown.
						SingletonMonoBehaviour<User>.Instance.SetSetting(COOL_DOWN_PREFIX+lSector.sectorName, DateTime.Now.Ticks);
					}
				);

				m_IgnoreNextResume = true;

				if (OnPresentSector != null)
					OnPresentSector(lSector);

				// The impression is counted before the ad shows, so a display that later fails
				// still counts toward the cap.
				SingletonMonoBehaviour<User>.Instance.IncrementSetting(IMPRESSION_COUNT_PREFIX+lSector.sectorName, 1);

				lSector.showAd(m_ActiveCallback);
			}
			else 
			{
				DebugLog("Sector is not ready.");

				if ( callback != null )
					callback (AdvertDisplayResult.Failed);
			}

		}

		//-------------------------------------------------------------------------
		private IEnumerator
		_FallbackToFailedAdvert()
		//-------------------------------------------------------------------------
		{
			// Waits until the end of three frames in a row, then finishes.
			DebugLog("_FallbackToFailedAdvert() has started, active provider has 3 frames to resolve.");

			yield return new WaitForEndOfFrame();
			yield return new WaitForEndOfFrame();
			yield return new WaitForEndOfFrame();
		}

		//-------------------------------------------------------------------------
		private bool
		_IsCooldownActive(FFAdSector lSector)
		//-------------------------------------------------------------------------
		{
			// A sector without metadata never cools down; the same holds for the cap and grace
			// checks below.
			if ( lSector.metaData != null )
			{
				if ( lSector.metaData.impressionsCooldown > 0)
				{
					long lLastImpressionTicks = 0;

					// No stored timestamp, as after a daily reset, means no cooldown.
					if (SingletonMonoBehaviour<User>.Instance.GetSetting(COOL_DOWN_PREFIX+lSector.sectorName, out lLastImpressionTicks))
					{
						long lDurationTicks = DateTime.Now.Ticks - lLastImpressionTicks;

						// Example: a 30 s cooldown is 300,000,000 ticks; an impression 10 s ago
						// (100,000,000 ticks) keeps it active.
						if (lDurationTicks < lSector.metaData.impressionsCooldown * TimeSpan.TicksPerSecond)
						{
							return true;
						}
					}
				}
			}

			return false;
		}

		//-------------------------------------------------------------------------
		private bool
		_HasReachedImpressionsCap(FFAdSector lSector)
		//-------------------------------------------------------------------------
		{
			if ( lSector.metaData != null )
			{
				if ( lSector.metaData.impressionsCap > 0)
				{
					int lImpressionCounter = 0;

					if (SingletonMonoBehaviour<User>.Instance.GetSetting(IMPRESSION_COUNT_PREFIX+lSector.sectorName, out lImpressionCounter))
					{
						// Example: a cap of 3 with 3 counted impressions blocks the sector until
						// the daily reset clears the counter.
						if (lImpressionCounter >= lSector.metaData.impressionsCap)
						{
							return true;
						}
					}
				}
			}

			return false;
		}

		//-------------------------------------------------------------------------
		private bool
		_IsWithinGracePeriod(FFAdSector lSector)
		//-------------------------------------------------------------------------
		{
			if ( lSector.metaData != null )
			{
				if ( lSector.metaData.gracePeriod > 0)
				{
					long lGracePeriodTracker = 0;

					// FIRST_BOOT_TICK_KEY is written once, in _ResetTimeBasedData; before that no
					// grace period applies.
					if ( SingletonMonoBehaviour<User>.Instance.GetSetting(FIRST_BOOT_TICK_KEY, out lGracePeriodTracker) )
					{
						long lDuration = (DateTime.Now.Ticks - lGracePeriodTracker);

						// gracePeriod is in hours: 24 blocks the sector for a day after the first
						// stored boot tick.
						if ( lDuration < lSector.metaData.gracePeriod * TimeSpan.TicksPerHour )
						{
							return true;
						}
					}
				}
			}

			return false;
		}

		//-------------------------------------------------------------------------
		private FFAdSector
		_FindSector(string lSectorName)
		//-------------------------------------------------------------------------
		{
			// Returns null before any priority list has been processed, or for an unknown name.
			if ( m_Sectors != null )
			{
				lSectorName = lSectorName.ToLower();
				if ( m_Sectors.ContainsKey( lSectorName ) )
				{
					return m_Sectors[lSectorName];
				}
			}

			return null;
		}

		//-------------------------------------------------------------------------
		private bool
		_SectorValidForUse(AdPriority.AdSector lSector)
		//-------------------------------------------------------------------------
		{
			// Checks run in order: metadata, providers, version blacklist, minimum version, device
			// blacklist, then the custom validator.
			if ( lSector.metaData == null )
			{
				Debug.Log("No meta data found for sector '"+lSector.Name+"' unable to validate");
				return false;
			}

			if(lSector._providers.Length == 0)
			{
				DebugLog("Sector '"+lSector.Name+"' has no providers.");
				return false;
			}

			if ( lSector.metaData != null)
			{
				int i = 0;

				DebugLog("Sector versionBlacklist string = "+lSector.metaData.versionBlacklist);
				// Entries are compared whole and case-insensitively, without trimming, so in "1.0,
				// 1.1" the entry " 1.1" does not match "1.1".
				string[] lVersionBlackList = lSector.metaData.versionBlacklist.Split( new char[] {','} );
				for ( i = 0; i < lVersionBlackList.Length; i++ )
				{	
					DebugLog("Comparing appversion ("+m_AppVersion+") against blacklist("+lVersionBlackList[i]+")");

					if ( m_AppVersion.Equals(lVersionBlackList[i], StringComparison.OrdinalIgnoreCase) )
					{
						DebugLog("Sector '"+lSector.Name+"' invalid, app version is on the sectors blacklist.");
						return false;
					}
				}

				if ( !string.IsNullOrEmpty(lSector.metaData.minVersion))
				{

					// Lesser means the app version is below minVersion, as _CompareVersion returns
					// it when its second argument is smaller.
					if ( _CompareVersion(lSector.metaData.minVersion, m_AppVersion) == VersionComparison.Lesser )
					{
						DebugLog("Sector '"+lSector.Name+"' invalid, version number failed minimum version requirement");
						return false;
					}	
				}


				// Read once and kept in a static for all later sectors.
				if (string.IsNullOrEmpty(m_DeviceModel))
				{
					m_DeviceModel = _GetDeviceModel();
				}

				i = 0;
				DebugLog("Meta data device blacklist string: " + lSector.metaData.deviceBlacklist);
				string[] lDeviceBlackList = lSector.metaData.deviceBlacklist.Split(new char[] {','});
				for ( i = 0; i < lDeviceBlackList.Length; i++ )
				{
					DebugLog("Comparing device model ("+m_DeviceModel+") against blacklist("+lDeviceBlackList[i]+")");

					if ( m_DeviceModel.Equals(lDeviceBlackList[i], StringComparison.OrdinalIgnoreCase) )
					{
						DebugLog("Sector '"+lSector.Name+"' invalid, device model is on the sectors blacklist.");
						return false;
					}
				}
			}


			if ( m_CustomMetaDataValidationMethod != null )
			{
				// The delegate's answer replaces the default true.
				return m_CustomMetaDataValidationMethod( lSector.Name, lSector.metaData );
			}

			return true;
		}

		/// <summary>
		/// Clears every loaded sector's impression counter and cooldown when the stored day-of-year
		/// differs from today, then stores today and, only once, the first boot tick.
		/// </summary>
		private void _ResetTimeBasedData()
		{
			int lLastInitDay = 0;

			// On the first run no day is stored, so nothing is cleared.
			if (SingletonMonoBehaviour<User>.Instance.GetSetting(LAST_INIT_DAY_KEY, out lLastInitDay))
			{
				if ( DateTime.Now.DayOfYear != lLastInitDay )
				{
					foreach( FFAdSector sector in m_Sectors.Values)
					{
						SingletonMonoBehaviour<User>.Instance.ClearSetting(SelnoRelAdManager.IMPRESSION_COUNT_PREFIX+sector.sectorName);
						SingletonMonoBehaviour<User>.Instance.ClearSetting(COOL_DOWN_PREFIX+sector.sectorName);
					}
				}
			}

			// Stored on every call, so the next reset compares against the latest processing day.
			SingletonMonoBehaviour<User>.Instance.SetSetting(SelnoRelAdManager.LAST_INIT_DAY_KEY, DateTime.Now.DayOfYear);

			long lGracePeriodInit = 0;

			if ( !SingletonMonoBehaviour<User>.Instance.GetSetting(SelnoRelAdManager.FIRST_BOOT_TICK_KEY, out lGracePeriodInit) )
			{
				SingletonMonoBehaviour<User>.Instance.SetSetting(SelnoRelAdManager.FIRST_BOOT_TICK_KEY, DateTime.Now.Ticks);
			}
		}

		/// <summary>
		/// Compares dot-separated numeric segments up to the shorter length, skipping pairs where
		/// either segment fails to parse; Lesser means B is below A. Example: A "1.2", B "1.1"
		/// gives Lesser; A "1.2.1", B "1.2" gives Equal because the third segment is never reached.
		/// </summary>
		private VersionComparison _CompareVersion(string lVersionNumberA, string lVersionNumberB)
		{
			string[] lSplitA = lVersionNumberA.Split( new char[] { '.' });
			string[] lSplitB = lVersionNumberB.Split( new char[] { '.' });

			int lLoopLength = lSplitA.Length > lSplitB.Length ? lSplitB.Length : lSplitA.Length;

			int lValA = 0;
			int lValB = 0;
			bool lCompared = false;

			for (int i = 0; i < lLoopLength; i++)
			{
				if (int.TryParse(lSplitA[i], out lValA) && int.TryParse(lSplitB[i], out lValB))
				{
					if (lValB < lValA)
					{
						return VersionComparison.Lesser;
					}
					else if (lValB > lValA)
					{
						return VersionComparison.Greater;
					}

					lCompared = true;
				}
			}

			// With no segment pair parsed the result is Lesser, so an unparseable version fails
			// the minVersion check.
			return lCompared ? VersionComparison.Equal : VersionComparison.Lesser;
		}

		public enum VersionComparison
		{
			Lesser,
			Equal,
			Greater
		}

		private static string m_DeviceModel;

		/// <summary>
		/// Reads android.os.Build.BOARD through JNI, so it works only on Android.
		/// </summary>
		private string _GetDeviceModel()
		{
			AndroidJavaClass lAndroidJavaClass = new AndroidJavaClass("android.os.Build"); 
			string lBoardName = lAndroidJavaClass.GetStatic<string>("BOARD");
			return lBoardName;
		}

		public delegate bool MetaDataValidationDelegate(string lSectorName, EvneDor.AdPriority.AdPriority.AdSectorMetaData lMetaData);

		//-------------------------------------------------------------------------
		private static void DebugLog(string lLog)
		//-------------------------------------------------------------------------
		{
			// All three log helpers, errors included, stay silent in Silent mode.
			if ( m_LogMode == LoggingMode.Verbose )
			{
				Debug.Log( string.Format("[Advert]{0}", lLog));
			}
		}
		//-------------------------------------------------------------------------
		private static void DebugLogWarning(string lLog)
		//-------------------------------------------------------------------------
		{
			if ( m_LogMode == LoggingMode.Verbose )
			{
				Debug.LogWarning( string.Format("[Advert]{0}", lLog));
			}
		}
		//-------------------------------------------------------------------------
		private static void DebugLogError(string lLog)
		//-------------------------------------------------------------------------
		{
			if ( m_LogMode == LoggingMode.Verbose )
			{
				Debug.LogError( string.Format("[Advert]{0}", lLog));
			}
		}
	}
}

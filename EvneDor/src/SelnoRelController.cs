/*
 * Keeps the store catalogue and server endpoint list current. Start applies the storefront JSON
 * cached in User settings, first replacing it with the bundled copy when needed, then creates the
 * request client on the seed server and starts two coroutines. Every 30 seconds the server list is
 * refreshed; this also syncs server time and triggers a version check that downloads new
 * storefronts only when the version differs. Applied storefronts are indexed by name and passed to
 * the purchase managers, whose restore events grant rewards here.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using MiniJSON;

using EvneDor;
using EvneDor.Store.Core;
using EvneDor.Store.Cache;
using EvneDor.Ribbit.LoadBalancing;
using EvneDor.Ribbit.PushNotifications;

using EvneDor.MiderelRetroMania;
using EvneDor.MiderelRetroMania.StoreItems;

public class SelnoRelController : SingletonMonoBehaviour<SelnoRelController> 
{
 	/// <summary>
 	/// Setting names under which server time, storefront JSON and its version are stored in User
 	/// settings.
 	/// </summary>
 	public static class Keys
	{
		public const string localServerTime = "localServerTime";
		public const string storeFrontCache = "storeFrontCache";
		public const string storeFrontVersion = "storeFrontVersion";
	}
		
	private const string ps_SeedServer = "logic1.game-server.example:8000";
	private BasicSelnoRelter p_BasicSelnoRelter = null;
	private List<string> p_ServerList = null;
	private Dictionary<string, StoreFront> p_StoreFronts = null;
	private bool p_RequestRestoreMessage = false;
	
	public BasicSelnoRelter SelnoRelter { get { return p_BasicSelnoRelter; } }
		
	// Use this for initialization
	private void Start () 
	{
		p_ServerList = new List<string>(16);
		p_StoreFronts = new Dictionary<string, StoreFront>(8);
		
		
		int _storeVersion = 0;
		
		try 
		{
			// A missing or non-numeric StoreVersion asset is logged and leaves the bundled version
			// at 0, and loading continues.
			_storeVersion = int.Parse((Resources.Load("StoreVersion") as TextAsset).text);
		}
		catch (System.Exception)
		{
			Debug.LogWarning("[Update Server List] Could not find store fronts pre cache version.");
		}
		
		int _localVersion = 0;
		
		// With no stored version, the bundled cache is copied in whatever the numbers are.
		// Example: bundled 5 over stored 3 replaces the cache, while bundled 3 over stored 5 keeps
		// it.
		if (!User.Instance.GetSetting(Keys.storeFrontVersion, out _localVersion) || _storeVersion > _localVersion)
		{
			TextAsset _storeCache = Resources.Load("StoreFronts") as TextAsset;
			
			if (_storeCache != null)
			{
				User.Instance.SetSetting(Keys.storeFrontCache, _storeCache.text);
				User.Instance.SetSetting(Keys.storeFrontVersion, _storeVersion);
			}
			else
			{
				Debug.LogWarning("[Update Server List] Could not find store fronts pre cache.");
			}
		}
		
		string _storeFrontJSON;
				
		// Whatever cache is present now, bundled or downloaded earlier, is applied before any
		// server reply arrives.
		if (User.Instance.GetSetting(Keys.storeFrontCache, out _storeFrontJSON))
		{
			Dictionary<string, object> _storeFrontDict = Json.Deserialize(_storeFrontJSON) as Dictionary<string, object>;
			GetStoreFrontsResponse _storeFrontsResponse = new GetStoreFrontsResponse();
			_storeFrontsResponse.Deserialise(_storeFrontDict);
			_UpdateStoreFronts(_storeFrontsResponse.StoreFronts);
		}
		else
		{
			Debug.Log("[Update Server List] Fialed to find caches store fronts data.");
		}
		
		
		// The client starts with only the seed server; the list coroutine replaces its endpoints
		// once a server list arrives.
		p_BasicSelnoRelter = new BasicSelnoRelter(new List<string>(){ ps_SeedServer });
		
		StartCoroutine(_UpdateServerList());
		StartCoroutine(PushNotifications.RegisterForPushNotifications(p_BasicSelnoRelter, 10.0f));
	}
	
	IEnumerator _UpdateServerList () 
	{
		// Runs for the life of the component: it sends a request, then waits 30 seconds whether or
		// not the reply has arrived, which the callback handles.
		while (true)
		{
			GetServerList _serverListRequest = new GetServerList();
			
			_serverListRequest.selnorelRequestCompleteCallback = delegate(SelnoRelRequest request)
			{
				if (request.selnorelError == null)
				{
					// Server time arrives as milliseconds since the Unix epoch in UTC, is
					// converted to local time, and is stored as ticks for GetLastServerLocalTime.
					long _milliseconds = (request.selnorelResponse as GetServerListResponse).dateTime;
					System.DateTime _syncDateTime = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
					_syncDateTime = _syncDateTime.AddMilliseconds((double)_milliseconds);
					User.Instance.SetSetting(Keys.localServerTime, _syncDateTime.ToLocalTime().Ticks);
								
					// The seed server is always kept first, followed by the servers from the
					// response, and this same list object becomes the client's endpoints.
					p_ServerList.Clear();
					p_ServerList.Add(ps_SeedServer);
					p_ServerList.AddRange( (request.selnorelResponse as GetServerListResponse).serverList );
					p_BasicSelnoRelter.endPointUrls = p_ServerList;
					
					Debug.Log("[Update Server List] Server list retruend with " + p_ServerList.Count + " servers.");
					
					if (p_ServerList.Count > 0)
					{
						Debug.Log("[Update Server List] Downloading new store front data.");
						_DownloadStoreFront();
					}
				}
				else
				{
					p_ServerList.Clear();
					p_ServerList.Add(ps_SeedServer);
					
					Debug.Log("[Update Server List] Failed to download server list: " + request.selnorelError.message);
				}
			};
			
			p_BasicSelnoRelter.Send(_serverListRequest);
			
			yield return new WaitForSeconds(30.0f);
		}
	}
	
	void _DownloadStoreFront ()
	{
		// Two-step fetch: the full storefront request is sent only from the version callback, when
		// the server revision differs from the cached one in either direction.
		GetStoreDataVersion _storeVersionRequest = new GetStoreDataVersion();
		
		_storeVersionRequest.selnorelRequestCompleteCallback = delegate(SelnoRelRequest versionRequest) 
		{
			if (versionRequest.selnorelError == null)
			{
				int _cachedStoreFrontVersion = 0;
				User.Instance.GetSetting(Keys.storeFrontVersion, out _cachedStoreFrontVersion);
				int _downloadStoreFrontVersion = (versionRequest.selnorelResponse as GetStoreDataVersionResponse).RevisionNumber;
				
				if (_cachedStoreFrontVersion == _downloadStoreFrontVersion)
				{
					Debug.Log("[Update Store Data] Storefront version matches cached version, will no download again.");
				}
				else
				{
					GetStoreFronts _storeRequest = new GetStoreFronts();
					
					_storeRequest.selnorelRequestCompleteCallback = delegate(SelnoRelRequest storeRequest) 
					{
						if (storeRequest.selnorelError == null)
						{
							StoreFront[] _storeFronts = (storeRequest.selnorelResponse as GetStoreFrontsResponse).StoreFronts;
							// Storefronts are applied before the cache and version are saved, so
							// the saved version advances only after a successful download.
							_UpdateStoreFronts(_storeFronts);
							
							string _storeFrontJSON = storeRequest.selnorelResponse.Serialise();
							User.Instance.SetSetting(Keys.storeFrontCache, _storeFrontJSON);
							User.Instance.SetSetting(Keys.storeFrontVersion, _downloadStoreFrontVersion);
							
							MoonBug.Log("[Update Store Data] Updated the cached store front");
						}
						else
						{
							Debug.Log("[Update Store Data] Failed to download store data: " + storeRequest.selnorelError.message);
						}
					};
					
					p_BasicSelnoRelter.Send(_storeRequest);
				}
			}
			else
			{
				Debug.LogWarning(versionRequest.selnorelError.message);
			}
		};
		
		p_BasicSelnoRelter.Send(_storeVersionRequest);
	}
	
	public void _UpdateStoreFronts (StoreFront[] storeFronts)
	{
		// Keys come from storefront Name; Dictionary.Add throws if two storefronts share a name.
		p_StoreFronts.Clear();
		foreach (StoreFront _storeFront in storeFronts)
		{
			p_StoreFronts.Add(_storeFront.Name, _storeFront);
		}
		
		if (p_StoreFronts.ContainsKey ("Shop")) {
			// Each Shop item must carry exactly one BaseStoreItem reward. MultiStoreItem rewards
			// are linked to the storefront named by their GroupName, or to null with a log when no
			// such storefront exists.
			foreach (StoreItem _storeItem in p_StoreFronts ["Shop"].Items) {
				if (_storeItem.CheckMonoReward<BaseStoreItem> ()) {
					if (_storeItem.Rewards [0] is MultiStoreItem) {
						MultiStoreItem _multiStoreItem = _storeItem.Rewards [0] as MultiStoreItem;
		
						_multiStoreItem.m_GroupStoreFront = p_StoreFronts.ContainsKey (_multiStoreItem.GroupName) ? p_StoreFronts [_multiStoreItem.GroupName] : null;
		
						if (_multiStoreItem.m_GroupStoreFront == null) {
							Debug.Log ("[SelnoRel Error] Multi reward item cannot find group store front for type: " + _storeItem.Name);
						}
					}
				} else {
					Debug.Log ("[SelnoRel Error] Main store contains a store item reward that is not BaseStoreItem type: " + _storeItem.Name);
				}
			}
		}
		
		Debug.Log("Preparing unibiller store with " + storeFronts.Length + " StoreFronts.");
		// Prepare for store!
		InAppPurchaseManager.Instance.Prepare(storeFronts);
		
		SingletonMonoBehaviour<InAppPurchaseRewardManager>.Instance.Prepare(storeFronts);
		// Removing before adding keeps a single subscription even though this runs on every apply.
		SingletonMonoBehaviour<InAppPurchaseRewardManager>.Instance.RewardRedemptpionHandler -= _OnPurchaseRestoreCallback;
		SingletonMonoBehaviour<InAppPurchaseRewardManager>.Instance.RewardRedemptpionHandler += _OnPurchaseRestoreCallback;
	}	
	
	public StoreFront GetStoreFront (string key) 
	{
		if (!p_StoreFronts.ContainsKey(key))
		{
			return null;
		}
			
		return p_StoreFronts[key];
	}
	
	public void RestorePurchases()
	{
		Unibiller.restoreTransactions();
		if (p_RequestRestoreMessage)
        {
			p_RequestRestoreMessage = false;
			
			// This is to hide issues with running this call on game launch requesting that a message displayed to the user stating that thier purchases have been restored as it isn't a function they themselves controlled.
			if (!SingletonMonoBehaviour<BelroVel.DialogPanel>.Instance.enabled)
            {
				SingletonMonoBehaviour<BelroVel.DialogPanel>.Instance.ShowDialog( 700, 400, "Purchases have been restored", "Ok", null, null );
			}
		}
	}
	
	void _OnPurchaseRestoreCallback(StoreItem lStoreItem)
	{
		// Null items are ignored. For other items, each non-null reward's Give is called in array
		// order, and null rewards are only logged.
		if(lStoreItem == null)
		{
			return;
		}
		
		Debug.Log("_OnPurchaseRestoreCallback called for item: " + lStoreItem.Name);
		
		if(lStoreItem.Rewards != null)
		{
			for (int i = 0; i < lStoreItem.Rewards.Length; ++i)
			{
				if (lStoreItem.Rewards[i] != null)
				{
					Debug.Log("Calling give on reward item: " + lStoreItem.Rewards[i].GetType().FullName);
					lStoreItem.Rewards[i].Give();
				}
				else
				{
					Debug.Log("Reward Item is null!");
				}
			}
		}
		else
		{
			Debug.Log("Unable to find any rewards for the store item.");
		}		
	}
	
	/// <summary>
	/// Returns the stored local server time, or the Unix epoch with Local kind when no sync has
	/// been saved.
	/// </summary>
	public System.DateTime GetLastServerLocalTime ()
	{
		if (User.Instance.HasSetting(Keys.localServerTime))
		{
			long _ticks = 0L;
			User.Instance.GetSetting(Keys.localServerTime, out _ticks);
			// The stored value is tick count, not milliseconds.
			return new System.DateTime(_ticks);
		}
		
		return new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Local);
	}
}

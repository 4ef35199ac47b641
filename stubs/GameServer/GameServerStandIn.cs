// Stand-in for the game's server: answers, in process and on JSON text, what the game sends (server list, store data
// version and store fronts, ad priority, anonymous device registration), from the data files the game bundles.
using System;
using System.Collections.Generic;
using System.IO;
using MiniJSON;
using UnityEngine;

public class GameServerStandIn
{
	public int StoreRevision;
	public List<object> StoreFronts;
	public Dictionary<string, object> AdPriorities;
	public TimeSpan ClockOffset;
	public readonly List<string> Devices = new List<string>();

	public GameServerStandIn()
	{
		string lDir = Path.Combine(AppContext.BaseDirectory, "Resources");
		StoreRevision = int.Parse(File.ReadAllText(Path.Combine(lDir, "StoreVersion.txt")).Trim());
		StoreFronts = ((Dictionary<string, object>)Json.Deserialize(File.ReadAllText(Path.Combine(lDir, "StoreFronts.txt"))))["StoreFronts"] as List<object>;
		AdPriorities = (Dictionary<string, object>)Json.Deserialize(File.ReadAllText(Path.Combine(lDir, "PreCachedAdverts.txt")));
	}

	// Puts a new server in the SDK's registry under the "host:port" name the client sends to.
	public static GameServerStandIn Register(string endpoint)
	{
		GameServerStandIn lServer = new GameServerStandIn();
		EvneDor.BasicSelnoRelter.Servers[endpoint] = lServer.Answer;
		return lServer;
	}

	public string Answer(string request)
	{
		Dictionary<string, object> lIn = (Dictionary<string, object>)Json.Deserialize(request);
		Dictionary<string, object> lOut = new Dictionary<string, object>();
		switch ((string)lIn["$classname"])
		{
			case "EvneDor.Ribbit.LoadBalancing.GetServerList":
				lOut["$classname"] = "EvneDor.Ribbit.LoadBalancing.GetServerListResponse";
				lOut["serverList"] = new List<object>();
				lOut["dateTime"] = DateTimeOffset.UtcNow.Add(ClockOffset).ToUnixTimeMilliseconds();
				break;
			case "EvneDor.Store.Cache.GetStoreDataVersion":
				lOut["$classname"] = "EvneDor.Store.Cache.GetStoreDataVersionResponse";
				lOut["RevisionNumber"] = StoreRevision;
				lOut["CriticalVersion"] = 0;
				break;
			case "EvneDor.Store.Core.GetStoreFronts":
				lOut["$classname"] = "EvneDor.Store.Core.GetStoreFrontsResponse";
				lOut["StoreFronts"] = StoreFronts;
				break;
			case "EvneDor.AdPriority.AdPriority.GetAdPriority":
				lOut = (Dictionary<string, object>)Json.Deserialize((string)AdPriorities[(string)lIn["Platform"]]);
				break;
			case "EvneDor.PushNotifications.PushNotifier.RegisterDeviceAnonymous":
				Devices.Add((string)lIn["DeviceId"]);
				Debug.Log("[GameServer] Registered device " + lIn["DeviceId"] + " (" + lIn["LanguageCode"] + ", " + lIn["Platform"] + "); devices: " + string.Join(", ", Devices));
				lOut["$classname"] = "EvneDor.VoidResponse";
				break;
			default:
				lOut["$classname"] = "EvneDor.SelnoRelError";
				lOut["message"] = "Unknown request " + lIn["$classname"];
				break;
		}
		return Json.Serialize(lOut);
	}
}

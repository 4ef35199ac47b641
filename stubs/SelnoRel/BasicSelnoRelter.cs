// Replacement for the SelnoRel client SDK's transport: hands each request's JSON to a server registered in process under
// its "host:port" name and calls the request back on the main thread a frame later. No server answering is a network error.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace EvneDor
{
	public class BasicSelnoRelter
	{
		public class Options
		{
			public bool networkErrorAsSelnoRelError;
		}

		public static readonly Dictionary<string, Func<string, string>> Servers = new Dictionary<string, Func<string, string>>();

		// The client keeps its own copy of the endpoint list.
		List<string> p_EndPoints;
		public List<string> endPointUrls { get { return p_EndPoints; } set { p_EndPoints = new List<string>(value); } }

		public BasicSelnoRelter(List<string> endPointUrls)
		{
			this.endPointUrls = endPointUrls;
		}

		public void Send(SelnoRelRequest request)
		{
			Send(request, new Options());
		}

		public void Send(SelnoRelRequest request, Options options)
		{
			SelnoRelObject lReply;
			try
			{
				Func<string, string> lServer = null;
				if (Application.internetReachability != NetworkReachability.NotReachable)
					foreach (string lUrl in endPointUrls)
						if (lServer == null)
							Servers.TryGetValue(lUrl, out lServer);
				if (lServer == null)
					throw new Exception("no server answered");
				lReply = EvneDorTools.ConvertObject(global::MiniJSON.Json.Deserialize(lServer(request.Serialise())) as Dictionary<string, object>) as SelnoRelObject;
			}
			catch (Exception e)
			{
				lReply = new SelnoRelError() { message = "Network error: " + e.Message };
			}
			if (!(lReply is SelnoRelResponse) && !(lReply is SelnoRelError))
				lReply = new SelnoRelError() { message = "Bad reply" };
			Debug.Log("[SelnoRel] " + request.GetType().Name + " -> " + lReply.GetType().Name);
			SelnoRelDispatcher.Post(delegate
			{
				request.selnorelError = lReply as SelnoRelError;
				request.selnorelResponse = lReply as SelnoRelResponse;
				if (request.selnorelRequestCompleteCallback != null)
					request.selnorelRequestCompleteCallback(request);
			});
		}
	}

	// Runs queued callbacks in its Update, from the frame after they were queued.
	internal class SelnoRelDispatcher : MonoBehaviour
	{
		private static SelnoRelDispatcher s_Instance;
		private List<KeyValuePair<int, Action>> m_Queue = new List<KeyValuePair<int, Action>>();

		public static void Post(Action lAction)
		{
			if (s_Instance == null)
			{
				GameObject lObject = new GameObject("SelnoRelDispatcher");
				DontDestroyOnLoad(lObject);
				s_Instance = lObject.AddComponent<SelnoRelDispatcher>();
			}
			s_Instance.m_Queue.Add(new KeyValuePair<int, Action>(Time.frameCount, lAction));
		}

		private void Update()
		{
			while (m_Queue.Count > 0 && m_Queue[0].Key < Time.frameCount)
			{
				Action lAction = m_Queue[0].Value;
				m_Queue.RemoveAt(0);
				lAction();
			}
		}
	}
}

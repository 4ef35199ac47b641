// Replacement for the SelnoRel client SDK's data classes: objects serialised to JSON by their "$classname".
using System;
using System.Collections;
using System.Collections.Generic;

namespace EvneDor
{
	public class SelnoRelObject
	{
		protected virtual void SerialiseMembers(Dictionary<string, object> json)
		{
		}

		public virtual void Deserialise(Dictionary<string, object> json)
		{
		}

		public string Serialise()
		{
			return global::MiniJSON.Json.Serialize(_ToJson(this));
		}

		// Nested objects and arrays become plain dictionaries and lists, each object with its own "$classname".
		private static object _ToJson(object v)
		{
			if (v is SelnoRelObject)
			{
				Dictionary<string, object> lJson = new Dictionary<string, object>();
				((SelnoRelObject)v).SerialiseMembers(lJson);
				v = lJson;
			}
			if (v is IDictionary)
			{
				Dictionary<string, object> lOut = new Dictionary<string, object>();
				foreach (DictionaryEntry e in (IDictionary)v)
					lOut[e.Key.ToString()] = _ToJson(e.Value);
				return lOut;
			}
			if (v is IEnumerable && !(v is string))
			{
				List<object> lOut = new List<object>();
				foreach (object i in (IEnumerable)v)
					lOut.Add(_ToJson(i));
				return lOut;
			}
			return v;
		}
	}

	public class SelnoRelRequest : SelnoRelObject
	{
		public Action<SelnoRelRequest> selnorelRequestCompleteCallback;
		public SelnoRelError selnorelError;
		public SelnoRelResponse selnorelResponse;
	}

	public class SelnoRelResponse : SelnoRelObject
	{
	}

	public class SelnoRelSession : SelnoRelResponse
	{
		public string SessionId;
		public string SessionHandler;
	}

	public class SelnoRelError : SelnoRelObject
	{
		public string message;

		protected override void SerialiseMembers(Dictionary<string, object> json)
		{
			json["$classname"] = "EvneDor.SelnoRelError";
			json["message"] = message;
		}

		public override void Deserialise(Dictionary<string, object> json)
		{
			message = json.ContainsKey("message") ? json["message"] as string : null;
		}
	}

	public static class EvneDorTools
	{
		public static T[] ConvertArray<T>(object[] array)
		{
			if (array == null)
				return null;
			T[] lOut = new T[array.Length];
			for (int i = 0; i < array.Length; i++)
				lOut[i] = (T)(array[i] is Dictionary<string, object> ? ConvertObject((Dictionary<string, object>)array[i]) : array[i]);
			return lOut;
		}

		// Builds the class named by the object's own "$classname", found in any loaded assembly.
		public static object ConvertObject(Dictionary<string, object> json)
		{
			if (json == null)
				return null;
			string lName = (string)json["$classname"];
			Type lType = null;
			foreach (System.Reflection.Assembly a in AppDomain.CurrentDomain.GetAssemblies())
				lType = lType ?? a.GetType(lName);
			SelnoRelObject lObj = (SelnoRelObject)Activator.CreateInstance(lType ?? throw new TypeLoadException("Unknown $classname " + lName));
			lObj.Deserialise(json);
			return lObj;
		}
	}
}

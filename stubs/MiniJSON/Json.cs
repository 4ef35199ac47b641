// Stand-in for the MiniJSON library (MiniJSON.Json and EvneDor.MiniJSON.Json): objects read as Dictionary<string, object>,
// arrays as List<object>, integers as long, other numbers as double; numbers are written in invariant culture.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.Json;

namespace MiniJSON
{
	public static class Json
	{
		public static object Deserialize(string json)
		{
			if (string.IsNullOrEmpty(json))
				return null;
			try
			{
				using (JsonDocument lDoc = JsonDocument.Parse(json))
					return _Read(lDoc.RootElement);
			}
			catch (JsonException)
			{
				return null;
			}
		}

		private static object _Read(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object:
					Dictionary<string, object> lDict = new Dictionary<string, object>();
					foreach (JsonProperty p in e.EnumerateObject())
						lDict[p.Name] = _Read(p.Value);
					return lDict;
				case JsonValueKind.Array:
					List<object> lList = new List<object>();
					foreach (JsonElement i in e.EnumerateArray())
						lList.Add(_Read(i));
					return lList;
				case JsonValueKind.String: return e.GetString();
				case JsonValueKind.Number: long l; return e.TryGetInt64(out l) ? (object)l : e.GetDouble();
				case JsonValueKind.True: return true;
				case JsonValueKind.False: return false;
				default: return null;
			}
		}

		public static string Serialize(object obj)
		{
			StringBuilder lOut = new StringBuilder();
			_Write(obj, lOut);
			return lOut.ToString();
		}

		private static void _Write(object v, StringBuilder o)
		{
			if (v == null)
				o.Append("null");
			else if (v is bool)
				o.Append((bool)v ? "true" : "false");
			else if (v is IDictionary)
			{
				o.Append('{');
				bool lFirst = true;
				foreach (DictionaryEntry e in (IDictionary)v)
				{
					if (!lFirst) o.Append(',');
					lFirst = false;
					o.Append(JsonSerializer.Serialize(e.Key.ToString())).Append(':');
					_Write(e.Value, o);
				}
				o.Append('}');
			}
			else if (v is IEnumerable && !(v is string))
			{
				o.Append('[');
				bool lFirst = true;
				foreach (object i in (IEnumerable)v)
				{
					if (!lFirst) o.Append(',');
					lFirst = false;
					_Write(i, o);
				}
				o.Append(']');
			}
			else if (v is float)
				o.Append(((float)v).ToString("R", CultureInfo.InvariantCulture));
			else if (v is double || v is decimal)
				o.Append(Convert.ToDouble(v).ToString("R", CultureInfo.InvariantCulture));
			else if (v.GetType().IsPrimitive && !(v is char))
				o.Append(Convert.ToString(v, CultureInfo.InvariantCulture));
			else
				o.Append(JsonSerializer.Serialize(v.ToString()));
		}
	}
}

namespace EvneDor.MiniJSON
{
	public static class Json
	{
		public static object Deserialize(string json)
		{
			return global::MiniJSON.Json.Deserialize(json);
		}
	}
}

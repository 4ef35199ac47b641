// Stand-in for Prime31's JSON helpers, over MiniJSON.
using System.Collections.Generic;

namespace Prime31
{
	public static class JsonExtensions
	{
		public static string toJson(this Dictionary<string, string> lDictionary)
		{
			return MiniJSON.Json.Serialize(lDictionary);
		}

		public static Dictionary<string, object> dictionaryFromJson(this string lJson)
		{
			return MiniJSON.Json.Deserialize(lJson) as Dictionary<string, object>;
		}
	}
}

using System.Collections.Generic;

/// <summary>
/// Values fixed when the game is built, read by name; an unknown name gives null.
/// </summary>
public static class BuildConfig
{
	private static Dictionary<string, string> m_Data = new Dictionary<string, string>()
	{
		{ "FlurryKey", "YOUR_FLURRY_KEY" }
	};

	public static string GetData(string lKey)
	{
		string lValue;
		m_Data.TryGetValue(lKey, out lValue);
		return lValue;
	}
}

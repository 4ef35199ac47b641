using UnityEngine;

/// <summary>
/// Typed settings store kept in PlayerPrefs as text, which the engine saves. A bool is kept as
/// 1/0, so a value written as one type reads back as another; a missing key reads as the type's
/// default and GetSetting returns false.
/// </summary>
public abstract class UserBase<T> : SingletonMonoBehaviour<T> where T : UserBase<T>
{
	public virtual void Start()
	{
	}

	public bool HasSetting(string lKey)
	{
		return PlayerPrefs.HasKey(lKey);
	}

	public bool GetSetting(string lKey, out string lValue)
	{
		lValue = PlayerPrefs.GetString(lKey, null);
		return HasSetting(lKey);
	}

	public bool GetSetting(string lKey, out int lValue)
	{
		int.TryParse(PlayerPrefs.GetString(lKey, null), out lValue);
		return HasSetting(lKey);
	}

	public bool GetSetting(string lKey, out long lValue)
	{
		long.TryParse(PlayerPrefs.GetString(lKey, null), out lValue);
		return HasSetting(lKey);
	}

	public bool GetSetting(string lKey, out bool lValue)
	{
		int lInt;
		bool lFound = GetSetting(lKey, out lInt);
		lValue = lInt != 0;
		return lFound;
	}

	public void SetSetting(string lKey, string lValue)
	{
		PlayerPrefs.SetString(lKey, lValue);
	}

	public void SetSetting(string lKey, int lValue)
	{
		SetSetting(lKey, lValue.ToString());
	}

	public void SetSetting(string lKey, long lValue)
	{
		SetSetting(lKey, lValue.ToString());
	}

	public void SetSetting(string lKey, bool lValue)
	{
		SetSetting(lKey, lValue ? 1 : 0);
	}

	public int IncrementSetting(string lKey, int lAmount)
	{
		int lValue;
		GetSetting(lKey, out lValue);
		lValue += lAmount;
		SetSetting(lKey, lValue);
		return lValue;
	}

	public void DecrementSetting(string lKey, int lAmount)
	{
		IncrementSetting(lKey, -lAmount);
	}

	public void ClearSetting(string lKey)
	{
		PlayerPrefs.DeleteKey(lKey);
	}

	/// <summary>
	/// Empties PlayerPrefs as a whole, the language code included.
	/// </summary>
	public void ClearAll()
	{
		PlayerPrefs.DeleteAll();
	}
}

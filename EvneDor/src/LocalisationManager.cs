using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Looks up display strings for the language saved in PlayerPrefs "langCode" (English when none is
/// saved). Strings ship as Resources "Localisation/en" etc., one key=value a line; an unknown key
/// reads as the key itself. Awake runs again after the language changes.
/// </summary>
public class LocalisationManager : SingletonMonoBehaviour<LocalisationManager>
{
	private string m_LanguageCode;
	private Dictionary<string, string> m_Strings;

	public override void Awake()
	{
		base.Awake();

		m_LanguageCode = PlayerPrefs.GetString("langCode", LanguageEnum.en.ToString());
		m_Strings = new Dictionary<string, string>();

		TextAsset lFile = Resources.Load("Localisation/" + m_LanguageCode) as TextAsset;
		foreach(string lLine in lFile.text.Split('\n'))
		{
			int lSplit = lLine.IndexOf('=');
			if(lSplit > 0)
			{
				m_Strings[lLine.Substring(0, lSplit)] = lLine.Substring(lSplit + 1).TrimEnd('\r');
			}
		}
	}

	public string GetLocalisation(string lKey)
	{
		string lValue;
		return m_Strings.TryGetValue(lKey, out lValue) ? lValue : lKey;
	}

	public string GetLocalisationAs2CharCode()
	{
		return m_LanguageCode;
	}
}

/// <summary>
/// Languages the game ships; the member name is the code saved as "langCode" and the name of the
/// strings file and voice folder.
/// </summary>
public enum LanguageEnum
{
	en,
	fr
}

namespace BrivaRo.Adverts
{
	/// <summary>
	/// How an advert request ended, as reported to the caller's callback.
	/// </summary>
	public enum AdvertDisplayResult
	{
		Complete,
		Skipped,
		Failed,
		NotReady
	}
}

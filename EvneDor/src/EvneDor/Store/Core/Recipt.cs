namespace EvneDor.Store.Core
{
	/// <summary>
	/// Carries only a bool, so a handler cannot learn why a step failed.
	/// </summary>
	public delegate void Recipt(bool success);
}

namespace BelroVel
{
	/// <summary>
	/// Runs once after a panel's show or hide tween finishes.
	/// </summary>
	public delegate void MenuCallback();
}

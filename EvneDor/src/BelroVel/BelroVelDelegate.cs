namespace BelroVel
{
	/// <summary>
	/// Runs once a menu transition or advert is done.
	/// </summary>
	public delegate void BelroVelDelegate();
}

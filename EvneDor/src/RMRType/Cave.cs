namespace RMRType
{
	/// <summary>
	/// Cave look of a maze cell, read from the low six bits of the cell flags; the names are
	/// compared as text ("CAVE" to "CAVE8").
	/// </summary>
	public enum Cave : uint
	{
		CAVE,	//0
		CAVE2,	//1
		CAVE3,	//2
		CAVE4,	//3
		CAVE5,	//4
		CAVE6,	//5
		CAVE7,	//6
		CAVE8,	//7
	};
}

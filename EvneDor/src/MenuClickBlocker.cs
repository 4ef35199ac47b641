/*
 * A singleton whose enabled flag switches its whole GameObject on or off, and which starts
 * switched off once Awake runs.
 */
using UnityEngine;

public class MenuClickBlocker : SingletonMonoBehaviour<MenuClickBlocker>
{
	#region MonoBehaviour Functions
	
	/// <summary>
	/// Awake.
	/// </summary>
	private void Awake()
	{
		base.Awake();
		// This switches off the whole GameObject, not only this component.
		enabled = false;
	}
	
	#endregion

	#region Public Properties

	public bool enabled
	{
		get
		{
			return base.gameObject.activeSelf;
		}
		
		set
		{
			base.gameObject.SetActive(value);
		}
	}

	#endregion
}

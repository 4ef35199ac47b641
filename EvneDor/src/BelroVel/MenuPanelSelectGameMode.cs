/*
 * Game mode panel that only hides itself on load and has no handlers of its own.
 */
using UnityEngine;

namespace BelroVel
{
	public class MenuPanelSelectGameMode : MenuPanelBase
	{
		void Awake()
		{
			gameObject.SetActive(false);
		}

	}
}

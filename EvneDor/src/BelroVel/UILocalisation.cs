using UnityEngine;

namespace BelroVel
{
	/// <summary>
	/// Sets the UILabel on its object to the localised string for m_Id whenever it is enabled.
	/// </summary>
	[RequireComponent(typeof(UILabel))]
	public class UILocalisation : MonoBehaviour
	{
		public string m_Id;

		// Each time it is shown, so a label hidden during a change of language reads the new one.
		void OnEnable()
		{
			SetID(m_Id);
		}

		public void SetID(string lId)
		{
			m_Id = lId;
			GetComponent<UILabel>().text = SingletonMonoBehaviour<LocalisationManager>.Instance.GetLocalisation(m_Id);
		}
	}
}

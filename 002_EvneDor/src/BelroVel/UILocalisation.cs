using UnityEngine;

namespace BelroVel
{
	/// <summary>
	/// Sets the UILabel on its object to the localised string for m_Id.
	/// </summary>
	[RequireComponent(typeof(UILabel))]
	public class UILocalisation : MonoBehaviour
	{
		public string m_Id;

		void Start()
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

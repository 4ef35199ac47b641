/*
 * Builds one challenge row by cloning this template's GameObject, naming and activating the clone,
 * setting its label, and showing exactly one of the success or failed objects depending on
 * lComplete.
 */
using UnityEngine;

namespace BelroVel
{
	public class MenuItemChallengeComplete : MonoBehaviour
	{
		[SerializeField]
		private UILabel p_Label;
		[SerializeField]
		private GameObject p_Success;
		[SerializeField]
		private GameObject p_Failed;

		public Transform Create(string lLabel, bool lComplete)
		{
			GameObject instance = Instantiate(gameObject, Vector3.zero, Quaternion.identity) as GameObject;
			
			MenuItemChallengeComplete lItem = instance.GetComponent<MenuItemChallengeComplete>();
			
			instance.name = "Challenge: " + lLabel;
			instance.SetActive(true);

			lItem.p_Label.text = lLabel;
			lItem.p_Success.SetActive(lComplete);
			lItem.p_Failed.SetActive    (!lComplete);	

			return instance.transform;
		}
	}
}

/*
 * Builds achievement rows from a template: Create clones this component's own GameObject, names
 * and activates the clone, sets its label, and shows the trophy sprite only when unlocked. Click
 * then shows that row's stored description in an OK dialog.
 */
using UnityEngine;

namespace BelroVel
{
	public class MenuItemAchivement : MonoBehaviour
	{
		[SerializeField]
		private UILabel p_Name;
		[SerializeField]
		private UISprite p_Trophie;

		private string p_Description;
	
		public Transform Create(string lName, bool lUnlocked, string lDescription)
		{
			GameObject instance = Instantiate(gameObject, Vector3.zero, Quaternion.identity) as GameObject;
			instance.name = "Achivement: " + lName;
			instance.SetActive(true);
			
			MenuItemAchivement lItem = instance.GetComponent<MenuItemAchivement>();
			
			lItem.p_Name.text = lName;
			lItem.p_Trophie.gameObject.SetActive(lUnlocked);
			
			// Stored on the clone, not on the template, so each row's Click shows its own text.
			lItem.p_Description = lDescription;
			
			return instance.transform;
		}

		public void Click()
		{
			SingletonMonoBehaviour<DialogPanel>.Instance.ShowDialog(550, 350, p_Description, SingletonMonoBehaviour<LocalisationManager>.Instance.GetLocalisation(LocalisationEnum.dialogButtonOk.ToString()), null, null);
		}
	}
}

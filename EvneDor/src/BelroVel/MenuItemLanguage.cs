/*
 * Exposes the inspector-chosen language as its enum member name, used as a language code string.
 */
using UnityEngine;

namespace BelroVel
{
	public class MenuItemLanguage : MonoBehaviour
	{
		[SerializeField]
		private LanguageEnum p_Language;

		public string langCode
		{
			get{
				return p_Language.ToString ();
			}
		}
	}
}

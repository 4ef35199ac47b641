/*
 * Singleton whose enabled property shows or hides its whole GameObject instead of the component;
 * Awake hides it.
 */
namespace BelroVel
{
	public class MenuShopBlocker : SingletonMonoBehaviour<MenuShopBlocker> 
	{
		void Awake()
		{
			base.Awake();

			this.enabled = false;
		}

		public bool enabled
		{
			get
			{
				return gameObject.activeSelf;
			}
			set
			{ 
				gameObject.SetActive(value);
			}
		}
	}
}

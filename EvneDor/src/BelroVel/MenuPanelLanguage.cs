/*
 * A language selection panel with the same paged tab-bar behaviour as the help panel. SetLanguage
 * stores the chosen item's code in PlayerPrefs under "langCode", then runs LocalisationManager's
 * Awake. After that it re-applies the id of each UILocalisation found in the scene and resets the
 * challenge localisation.
 */
using UnityEngine;

/// <summary>
/// A panel allowing the user to select the language of the game.
/// </summary>
namespace BelroVel 
{
    public class MenuPanelLanguage : MenuPanelBase 
    {
        [SerializeField]
        private UIScrollView m_ScrollView;

        [SerializeField]
        private UICenterOnChild m_CenterOnChild;

        [SerializeField]
        private UISprite[] m_TabBar;

        private void Awake()
        {
            m_CenterOnChild.onCenter = _OnCenterCallback;
            gameObject.SetActive(false);
        }

        private void OnEnable()
        {
            m_ScrollView.ResetPosition();
            m_TabBar[0].spriteName = "pageTabCurrent";
            for (int i = 1; i < m_TabBar.Length; i++)
            {
                m_TabBar[i].spriteName = "pageTab";
            }
        }

        private void _OnCenterCallback(GameObject target)
        {
            for (int i = 0; i < m_TabBar.Length; i++)
            {
                // Tabs are matched to the centred page by name. If nothing matches, every tab
                // shows "pageTab".
                if (m_TabBar[i].name == target.name) {
                    m_TabBar[i].spriteName = "pageTabCurrent";
                } else {
                    m_TabBar[i].spriteName = "pageTab";
                }
            }
        }

        public void SetLanguage(MenuItemLanguage lItem)
        {
            // The preference is written before LocalisationManager.Awake is invoked, and the
            // labels are refreshed only after that call.
            PlayerPrefs.SetString("langCode", lItem.langCode);

            SingletonMonoBehaviour<LocalisationManager>.Instance.Awake();



            // FindObjectsOfType returns only active objects, so labels that are inactive at this
            // moment are not refreshed here.
            UILocalisation[] locs = FindObjectsOfType<UILocalisation>();

            foreach (UILocalisation loc in locs)
            {
                loc.SetID(loc.m_Id);
                SingletonMonoBehaviour<GameCore>.Instance.ResetChallengesLocalisation();
            }
        }
    }
}

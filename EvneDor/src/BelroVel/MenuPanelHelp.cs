/*
 * A paged help panel whose tab-bar sprites follow the page that UICenterOnChild has centred. Awake
 * registers the centre callback and then hides the panel. OnEnable resets the scroll and marks the
 * first tab as current.
 */
using UnityEngine;

/// <summary>
/// A paged panel showing help for the game.
/// </summary>
namespace BelroVel 
{
    public class MenuPanelHelp : MenuPanelBase 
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
                // Tabs are matched to pages by GameObject name, so each tab's name must equal its
                // page's name. If nothing matches, every tab shows "pageTab".
                if (m_TabBar[i].name == target.name)
                {
                    m_TabBar[i].spriteName = "pageTabCurrent";
                }
                else
                {
                    m_TabBar[i].spriteName = "pageTab";
                }
            }
        }
    }
}

/*
 * Rebuilds the challenge list each time the panel is shown. Old rows are destroyed, and one row
 * per challenge is created from the template; rows after the user's current challenge are locked
 * and the current one is flagged. Once the table repositions, the scroll view is reset and, two
 * frame-ends later, centred on the current challenge, or on the last row when the current index is
 * past the list.
 */
using UnityEngine;
using System.Collections;

namespace BelroVel
{
	public class MenuPanelSelectChallenge : MenuPanelBase
	{
		[SerializeField]
		private UIScrollView	m_ScrollView		= null;

		[SerializeField]
		private UITable			m_Table				= null;

		[SerializeField]
		private MenuItemChallenge p_ItemTemplate	= null;

		[SerializeField]
		private UICenterOnChild p_CenterOnChild		= null;

		Transform nextChallenge						= null;
		
		void Awake()
		{
			gameObject.SetActive(false);
		}

		void OnEnable()
		{
			// loop through current items and delete
			foreach (Transform child in m_Table.transform)
			{
				// Destroy takes effect at the end of the frame, so the removed rows are still
				// children when Reposition runs below.
				Destroy(child.gameObject);
			}

			int maxChallenge		= SingletonMonoBehaviour<GameCore>.Instance.challengeCount;
			int nextChallengeIndex	= SingletonMonoBehaviour<User>.Instance.GetCurrentChallenge();

			nextChallenge = null;
			Transform lastNonLockedItem = null;

			for (int i=0; i<maxChallenge; i++)
			{
				// Example: with nextChallengeIndex 3, rows 0 to 2 are unlocked, row 3 is unlocked
				// and flagged as current, and rows 4 onward are locked.
				Transform item = p_ItemTemplate.Create(i, i > nextChallengeIndex, i == nextChallengeIndex);
				item.parent = m_Table.transform;
				item.transform.localScale = Vector3.one;
				item.transform.localPosition = Vector3.zero;

				// Overwritten on every pass, so after the loop it holds the last row created,
				// whether locked or not.
				lastNonLockedItem = item;

				if (i == nextChallengeIndex)
				{
					nextChallenge = item;
				}
			}

			if (nextChallenge == null)
			{
				nextChallenge = lastNonLockedItem;	// they beat the game, so show them the last completed mission
			}
                        
			m_Table.Reposition();
			m_Table.repositionNow = true;
			// ScrollToLatest runs from the reposition callback, after the layout has happened.
			m_Table.onReposition = ScrollToLatest;
		}

		private void ScrollToLatest()
		{
			m_ScrollView.ResetPosition();
			StartCoroutine(MoveToLatest());
		}

		IEnumerator MoveToLatest()
		{
			// Waits for two frame-ends so the table and scroll view have laid out before centring.
			yield return new WaitForEndOfFrame();
			yield return new WaitForEndOfFrame();

			if (nextChallenge != null)
			{
				p_CenterOnChild.CenterOn(nextChallenge);
			}
		}

		void OnDisable()
		{

		}
	}
}

/*
 * Shows the player's daily challenge state: token sprites, a streak label, one row for each
 * enabled "DailyChallenge" store item, and the time-left and hook labels. OnEnable builds all of
 * these from the User singleton and the store front. OnDisable hides and destroys the rows. Update
 * polls User every frame. When User reports a new day, Update rebuilds the panel by calling
 * OnDisable and then OnEnable. Every frame, it also rewrites the two text labels according to
 * whether today's challenge is complete.
 */
using System;
using UnityEngine;
using EvneDor.Store.Core;

namespace BelroVel
{
    public class MenuPanelDailyChallenge : MenuPanelBase
    {
        // UI Elements on page

        [SerializeField]
        private UIScrollView m_ScrollView;
        
        [SerializeField]
        private UITable m_Table;

        [SerializeField]
        private MenuItemDailyChallenge p_ItemTemplate;

        [SerializeField]
        private UISprite[] p_Tokens;

        [SerializeField]
        private UILabel p_TimeLeft;

        [SerializeField]
        private UILabel p_Speel;

        [SerializeField]
        private UILabel p_Streak;
        
        
        // enabled/disable handlers

        // when panel is loaded
        private void Awake()
        {
            gameObject.SetActive(false);
        }
        
        // flag as enabled
        private void OnEnable()
		{

            // load daily task items into panel

            // request tokens from user and update tokens on display
            int tokens = SingletonMonoBehaviour<User>.Instance.DailyTokens();
            // Shows the first `tokens` sprites and hides the rest. For example, with 2 tokens and
            // 5 sprites, indices 0 and 1 are shown. A count at or above the array length shows
            // every sprite.
            for( int i=0; i<p_Tokens.Length;i++ )
            {
                p_Tokens[i].gameObject.SetActive(i < tokens);
            }

            // A completed challenge counts toward today's streak. For example, DailyDate 4 with
            // today complete gives a streak of 5.
            int streakTime = SingletonMonoBehaviour<User>.Instance.DailyDate();
            if( SingletonMonoBehaviour<User>.Instance.isDailyComplete() ) {
                streakTime++;
            }

            string mod = string.Empty;
            // The thresholds are checked in rising order, so a later match overwrites an earlier
            // one. A streak of 12 gives "!!!", 20 or more gives "!!!!!", and anything below 5 adds
            // nothing.
            if(streakTime >= 5)
            {
                mod = "!";
            }
            if (streakTime >= 10)
            {
                mod = "!!!";
            }
            if (streakTime >= 20)
            {
                mod = "!!!!!";
            }

            // update streak status
            p_Streak.text = SingletonMonoBehaviour<LocalisationManager>.Instance.GetLocalisation(LocalisationEnum.dChallengeStreak.ToString()) + " " + streakTime + " " + SingletonMonoBehaviour<LocalisationManager>.Instance.GetLocalisation(LocalisationEnum.dChallengeDays.ToString()) + mod;

            // request daily task items from user and update each
            StoreFront store = SingletonMonoBehaviour<SelnoRelController>.Instance.GetStoreFront("DailyChallenge");
            // idx numbers only the enabled items. It is incremented as the argument to Create, so
            // an item whose creation throws still uses up an index.
            int idx=0;
            foreach (StoreItem item in store.Items)
            {
                if (!item.ItemEnabled)
                {
                    continue;
                }
                try
                {
                    Transform itemTransf = p_ItemTemplate.Create(item, idx++); 
                    itemTransf.parent = m_Table.transform;
                    itemTransf.localPosition = Vector3.zero;
                    itemTransf.localScale = Vector3.one;
                }
                catch (Exception e)
                {
                    // Here a failed row is logged as an error and skipped, so the remaining items
                    // are still added.
                    Debug.LogError(e.Message + ": " + item.Name);
                }
            }
            m_Table.Reposition();
            m_ScrollView.ResetPosition();
		}

        // flag as disabled
        private void OnDisable()
        {
            // Cleanup any existing daily challenges
            foreach (Transform child in m_Table.transform)
            {
                // Destroy only takes effect at the end of the frame, so deactivating the row first
                // removes it from view right away.
                child.gameObject.SetActive(false);
                Destroy(child.gameObject);
            }
            m_Table.Reposition();
            m_ScrollView.ResetPosition();
        }

        // Update handler
        private void Update()
        {
            // if new day, force panel reload with new dailies and reset strings etc
            if (SingletonMonoBehaviour<User>.Instance.UpdateDailyChallenge())
            {
                // Disable must run first so the old rows are hidden from the table and destroyed
                // before new ones are added.
                OnDisable();
                OnEnable();
            }

            // This runs every frame, so the labels follow DailyTimeLeft as it changes. A completed
            // day shows the time until the next challenge. Otherwise it shows the time left to
            // finish today's challenge.
            if (SingletonMonoBehaviour<User>.Instance.isDailyComplete())
            {
                p_TimeLeft.text = SingletonMonoBehaviour<LocalisationManager>.Instance.GetLocalisation(LocalisationEnum.dChallengeTimeTillNext.ToString()) +" "+ SingletonMonoBehaviour<User>.Instance.DailyTimeLeft()+" "; 
                p_Speel.text = SingletonMonoBehaviour<LocalisationManager>.Instance.GetLocalisation(LocalisationEnum.dChallengeHook2.ToString()) ;
            }
            else
            {
                p_TimeLeft.text = SingletonMonoBehaviour<LocalisationManager>.Instance.GetLocalisation(LocalisationEnum.dChallengeTimeLeft.ToString()) +" "+ SingletonMonoBehaviour<User>.Instance.DailyTimeLeft();
                p_Speel.text = SingletonMonoBehaviour<LocalisationManager>.Instance.GetLocalisation(LocalisationEnum.dChallengeHook.ToString()) ;
            }
        }
    }
}

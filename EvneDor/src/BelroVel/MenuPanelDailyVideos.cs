/*
 * Lists the enabled "Waterfall" store items as daily video rows, one row per video in order. Each
 * row's state is derived from how many videos the user has watched. OnEnable creates the rows and
 * keeps their components in p_VideoButtons. Update calls UpdateVideos every frame, which restates
 * every row against the ad controller's current waterfall availability. OnDisable clears the list
 * and destroys the rows. It also logs a metrics event if the device had a network connection but
 * no ad became available at any point during the visit, as tracked by m_WasVideoAvailable.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using EvneDor.Store.Core;

/// <summary>
/// Updates the UI to reflect the status of the daily videos
/// </summary>
namespace BelroVel
{
    public class MenuPanelDailyVideos : MenuPanelBase
    {
        [SerializeField]
        private UIScrollView m_ScrollView;

        [SerializeField]
        private UITable m_Table;

        [SerializeField]
        private MenuItemDailyVideos p_ItemTemplate;

        private List<MenuItemDailyVideos> p_VideoButtons;

        private bool m_WasVideoAvailable = false;

        private void Awake()
        {
            // The starting capacity is 16. The list still grows if the store has more enabled
            // items.
            p_VideoButtons = new List<MenuItemDailyVideos>(16);
            gameObject.SetActive(false);
        }

        // Initialise the panel with store items
        private void OnEnable()
		{
            int videslWatched = SingletonMonoBehaviour<User>.Instance.GetWaterfallWatched();
            int itemCount = 0;
            // The flag is reset on every showing, so the failed-fill event reflects only this
            // visit.
            m_WasVideoAvailable = false;
            StoreFront store = SingletonMonoBehaviour<SelnoRelController>.Instance.GetStoreFront("Waterfall");
            foreach (StoreItem item in store.Items)
            {
                if (!item.ItemEnabled)
                {
                    continue;
                }
                try
                {
                    // For example, with 2 videos watched, rows 0 and 1 are watched, row 2 is
                    // ready, and rows 3 onward are locked.
                    MenuItemDailyVideos.WatchedState state = ((itemCount < videslWatched) ? MenuItemDailyVideos.WatchedState.watched : ((itemCount == videslWatched) ? MenuItemDailyVideos.WatchedState.ready : MenuItemDailyVideos.WatchedState.locked));

                    Transform itemTransf = p_ItemTemplate.Create(item, state);
                    itemTransf.parent = m_Table.transform;
                    itemTransf.localPosition = Vector3.zero;
                    itemTransf.localScale = Vector3.one;
                    p_VideoButtons.Add(itemTransf.GetComponent<MenuItemDailyVideos>());
                    // itemCount only advances for rows that were created, so a failing item does
                    // not shift the states of the rows after it.
                    itemCount++;
                }
                catch (Exception e)
                {
                    Debug.Log(e.Message + ": " + item.Name);
                }
            }
            m_Table.Reposition();
            m_ScrollView.ResetPosition();
		}

        // Cleanup the panel to save space
        private void OnDisable()
        {
            // The list is cleared before its rows are destroyed, so later UpdateVideos calls do
            // not reach components that are being destroyed.
            p_VideoButtons.Clear();

            // Cleanup the video items.
            foreach (Transform child in m_Table.transform)
            {
                Destroy(child.gameObject);
            }
            m_Table.Reposition();
            m_ScrollView.ResetPosition();

            // Log the event if there was an internet connection but no video was available
            if (!m_WasVideoAvailable && Application.internetReachability > NetworkReachability.NotReachable)
            {
                MetricsManager.LogEvent("DailyVideoFailedFill", false, true);
            }
        }

        // Call Update
        private void Update()
        {
            UpdateVideos();         
        }

        // Refresh panel if there is a change to the Daily Video count
        public void UpdateVideos()
        {
            // When no waterfall ad is available, the next row is shown as notready instead of
            // ready. Seeing an ad at any point sets m_WasVideoAvailable for the OnDisable check.
            MenuItemDailyVideos.WatchedState currentVideoState = SingletonMonoBehaviour<AdController>.Instance.IsAdSectorAvailable(AdController.AdSector.WATERFALL) ? MenuItemDailyVideos.WatchedState.ready : MenuItemDailyVideos.WatchedState.notready;
            if (currentVideoState == MenuItemDailyVideos.WatchedState.ready)
            {
                m_WasVideoAvailable = true;
            }

            int videosWatched = SingletonMonoBehaviour<User>.Instance.GetWaterfallWatched();
            int itemCount = 0;
            // p_VideoButtons holds the rows in the order OnEnable created them, so the position in
            // the list matches the watched count the same way as at build time.
            foreach (MenuItemDailyVideos video in p_VideoButtons)
            {
                // The next row shows "ready" only while an ad is actually available, otherwise
                // "notready".
                MenuItemDailyVideos.WatchedState state = ((itemCount < videosWatched) ? MenuItemDailyVideos.WatchedState.watched : ((itemCount == videosWatched) ? currentVideoState : MenuItemDailyVideos.WatchedState.locked));
                video.SetState(state);
                itemCount++;
            }
        }
    }
}

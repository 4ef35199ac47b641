/*
 * Creates the daily reward-video tiles and plays a rewarded advert when a ready tile is clicked.
 * Create clones this component's object, sets the gold amount label and passes the state to
 * SetState, which chooses which of four status sprites are visible. Click acts only in the ready
 * state. Its advert callback grants and logs the gold on completion and shows a no-ads dialog for
 * unlisted results. For every result it then restores music and releases the click blocker.
 */
using UnityEngine;
using System.Collections.Generic;
using EvneDor.MiderelRetroMania.StoreItems;
using EvneDor.Store.Core;
using BrivaRo.Adverts;

namespace BelroVel
{
	public class MenuItemDailyVideos : MonoBehaviour
	{
		/// <summary>
		/// Display state of a tile; only ready makes Click play an advert.
		/// </summary>
		public enum WatchedState
		{
			watched,
			ready,
			locked,
			notready
		}

		[SerializeField]
		private MenuPanelDailyVideos p_DailyVideos = null;

		[SerializeField]
		private UILabel p_Value = null;
		
		[SerializeField]
		private UISprite p_Watched = null;
		
		[SerializeField]
		private UISprite p_Ready = null;
		
		[SerializeField]
		private UISprite p_Locked = null;
		
		[SerializeField]
		private UISprite p_NotReady = null;

		private WatchedState p_State = WatchedState.watched;
		private GoldRewardPackage p_Reward;

		public MenuItemDailyVideos ()
		{

		}

		public Transform Create (StoreItem lItem, WatchedState lState)
		{
			if (! lItem.CheckMonoReward<GoldRewardPackage>()) {
				throw new System.Exception ("[SelnoRel Error] Store item has invalid reward items");
			}
			
			GameObject newItem = Instantiate (gameObject, Vector3.zero, Quaternion.identity) as GameObject;
			MenuItemDailyVideos itemScript = newItem.GetComponent<MenuItemDailyVideos> ();
			itemScript.p_Reward = lItem.Rewards [0] as GoldRewardPackage;
			
			// n0 grouping with ',' swapped for '.', so 2500 shows as "2.500" under a ','-grouping
			// culture.
			itemScript.p_Value.text = string.Format ("{0:n0}", itemScript.p_Reward.gold).Replace (',', '.');
			newItem.name = "Video: " + itemScript.p_Reward.gold;
			newItem.SetActive (true);
			
			itemScript.SetState (lState);
			
			return newItem.transform;
		}

		public void SetState (WatchedState lState)
		{
			p_State = lState;
			
			switch(lState)
			{
			case WatchedState.watched:
				p_Watched.gameObject.SetActive (true);
				p_Ready.gameObject.SetActive (false);
				p_Locked.gameObject.SetActive (false);
				p_NotReady.gameObject.SetActive (false);
				break;
			case WatchedState.ready:
				p_Watched.gameObject.SetActive (false);
				p_Ready.gameObject.SetActive (true);
				p_Locked.gameObject.SetActive (false);
				p_NotReady.gameObject.SetActive (false);
				break;
			// Locked and notready keep the ready sprite visible and show their own sprite over it;
			// only watched hides it.
			case WatchedState.locked:
				p_Watched.gameObject.SetActive (false);
				p_Ready.gameObject.SetActive (true);
				p_Locked.gameObject.SetActive (true);
				p_NotReady.gameObject.SetActive (false);
				break;
			case WatchedState.notready:
				p_Watched.gameObject.SetActive (false);
				p_Ready.gameObject.SetActive (true);
				p_Locked.gameObject.SetActive (false);
				p_NotReady.gameObject.SetActive (true);
				break;
			}
		}
		
		public void Click ()
		{
			if (p_State == WatchedState.ready) {
				
				// Music is muted before the ad and set back to the player's option in the callback for
				// every result.
				AudioManager.Instance.MuteMusic (false);
                MenuClickBlocker.Instance.enabled = true;

                AdController.Instance.DisplayAdvert(AdController.AdSector.WATERFALL, (AdvertDisplayResult lResult) => {
					switch (lResult)
					{
					// Only a completed view grants the gold, logs it and advances the user's
					// waterfall count. Skipped and failed views give nothing and show no dialog.
					case AdvertDisplayResult.Complete:
						p_Reward.Give ();

						string eventName = "DailyVideoWatched";
						Dictionary<string, string> eventData = new Dictionary<string, string> ();
						eventData.Add ("Gold", p_Reward.gold.ToString());
						MetricsManager.LogEventWithParameters (eventName, eventData);

						User.Instance.IncrementWaterfall ();
						break;
					case AdvertDisplayResult.Skipped:
					case AdvertDisplayResult.Failed:
						break;
					// Any other result releases the blocker before showing the no-ads dialog; the
					// release after the switch runs as well.
					default:
                        MenuClickBlocker.Instance.enabled = false;
                        DialogPanel.Instance.ShowDialog(700,
                                               400, 
                                               LocalisationManager.Instance.GetLocalisation(LocalisationEnum.NoVideoAds.ToString()),
                                               LocalisationManager.Instance.GetLocalisation(LocalisationEnum.dialogButtonOk.ToString()));
						break;
					}

					// Runs after every result: music returns to the user's setting and the blocker
					// is released.
					MoonBug.Log ("[Ad] Callback result: " + lResult.ToString ());
					AudioManager.Instance.MuteMusic (User.Instance.musicEnabled);
                    MenuClickBlocker.Instance.enabled = false;
				});
			}
		}
	}
}

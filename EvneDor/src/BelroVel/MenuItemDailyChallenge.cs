/*
 * Creates one tile of the daily challenge list by cloning this component's object. The tile gets a
 * 1-based day number and shows either a coin amount or a bonus maze as its reward. It is then
 * marked done, current or upcoming by comparing its index with the user's current daily day.
 */
using UnityEngine;
using EvneDor.Store.Core;
using EvneDor.MiderelRetroMania.StoreItems;

namespace BelroVel
{
	public class MenuItemDailyChallenge : MonoBehaviour
	{
		[SerializeField]
		private UILabel p_Day = null;

		[SerializeField]
		private UILabel p_Reward = null;
		
		[SerializeField]
		private UISprite p_Coin = null;
		
		[SerializeField]
		private UISprite p_Map = null;
		
		[SerializeField]
		private UITweener p_Pulse = null;
		
		[SerializeField]
		private UISprite p_Complete = null;

		public MenuItemDailyChallenge ()
		{

		}

		public Transform Create (StoreItem lItem, int lIndex)
		{
			
			GameObject newItem = Instantiate (gameObject, Vector3.zero, Quaternion.identity) as GameObject;
			newItem.name = "DailChallenge: " + lItem.Name;
			newItem.SetActive (true);
			
			MenuItemDailyChallenge itemScript = newItem.GetComponent<MenuItemDailyChallenge> ();
			itemScript.p_Day.text = LocalisationManager.Instance.GetLocalisation (LocalisationEnum.dChallengeDay.ToString ()) + " " + (lIndex + 1);
			
			// Any reward that is not gold is read as a maze package. If that maze is already
			// owned, the tile shows the gold fallback in Rewards[1] instead.
			if (lItem.Rewards [0] is GoldRewardPackage) {
				GoldRewardPackage goldDay = lItem.Rewards [0] as GoldRewardPackage;
				itemScript.p_Coin.gameObject.SetActive (true);
				itemScript.p_Map.gameObject.SetActive (false);
				// Formats with n0 and swaps ',' for '.', so 1500 shows as "1.500" under a
				// ','-grouping culture.
				itemScript.p_Reward.text = string.Format ("{0:n0}", goldDay.gold).Replace (',', '.');
			} else {
				MazePackageReward mazeReward = lItem.Rewards [0] as MazePackageReward;
				if (mazeReward.AlreadyOwned ()) {
					GoldRewardPackage goldAlt = lItem.Rewards [1] as GoldRewardPackage;
					itemScript.p_Coin.gameObject.SetActive (true);
					itemScript.p_Map.gameObject.SetActive (false);
					itemScript.p_Reward.text = string.Format ("{0:n0}", goldAlt.gold).Replace (',', '.');
				} else {
					itemScript.p_Coin.gameObject.SetActive (false);
					itemScript.p_Map.gameObject.SetActive (true);
					itemScript.p_Reward.text = LocalisationManager.Instance.GetLocalisation (LocalisationEnum.dChallengeBonusMaze.ToString ());
				}
			}
			
			// With today = 2, tiles 0 and 1 show as complete, tile 2 pulses until the day is
			// complete, and tiles 3 and up show neither.
			int today = User.Instance.DailyDate ();
			if (lIndex < today) {
				itemScript.p_Complete.gameObject.SetActive (true);
				itemScript.p_Pulse.enabled = false;
			} else if (lIndex == today) {
				if (User.Instance.isDailyComplete ()) {
					itemScript.p_Complete.gameObject.SetActive (true);
					itemScript.p_Pulse.enabled = false;
				} else {
					itemScript.p_Complete.gameObject.SetActive (false);
					itemScript.p_Pulse.enabled = true;
				}
			} else {
				itemScript.p_Complete.gameObject.SetActive (false);
				itemScript.p_Pulse.enabled = false;
			}
			
			return newItem.transform;
		}
	}
}

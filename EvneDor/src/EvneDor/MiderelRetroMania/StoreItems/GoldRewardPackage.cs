/*
 * Store reward that grants gold: Give adds GoldAmount to the total_coins setting of User.Instance,
 * then reads the new total back and shows it through MenuController.
 */
using System.Collections.Generic;
using UnityEngine;
using BelroVel;

namespace EvneDor.MiderelRetroMania.StoreItems
{
	[System.Serializable]public class GoldRewardPackage : EvneDor.Store.Core.StoreRewardPackage
	{
		public int GoldAmount;


		protected override void SerialiseMembers(Dictionary<string, object> json)
		{
			base.SerialiseMembers (json);
			json["$classname"] = "EvneDor.MiderelRetroMania.StoreItems.GoldRewardPackage";

			json["GoldAmount"] = GoldAmount;
		}

		public override void Deserialise(Dictionary<string, object> json)
		{
			GoldAmount = (int)SafeDeserialisation.GetValueOrDefault<long>(json, "GoldAmount");


			base.Deserialise (json);
		}

		public override void Give()
		{
			User.Instance.IncrementSetting("total_coins", GoldAmount);

			// Read after the increment so the display receives the updated total, not the old one.
			int total_coins = 0;
			User.Instance.GetSetting("total_coins", out total_coins );
			MenuController.Instance.UpdateGoldDisplay(total_coins);
		}

		/// <summary>
		/// Read-only view of GoldAmount.
		/// </summary>
		public int gold {
			get {
				return GoldAmount;
			}
		}
	}
}

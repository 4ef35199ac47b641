/*
 * Store reward that unlocks one maze package through the user setting named by PrefKey; Give
 * writes 1 to it and AlreadyOwned reads it back, so both depend on the same key.
 */
using System.Collections.Generic;
using EvneDor.Store.Core;

namespace EvneDor.MiderelRetroMania.StoreItems
{
	[System.Serializable]public class MazePackageReward : StoreRewardPackage
	{
		public string PrefKey;
		public int Index;
		public string Name;


		protected override void SerialiseMembers(Dictionary<string, object> json)
		{
			base.SerialiseMembers (json);
			json["$classname"] = "EvneDor.MiderelRetroMania.StoreItems.MazePackageReward";

			json["PrefKey"] = PrefKey;
			json["Index"] = Index;
			json["Name"] = Name;
		}

		public override void Deserialise(Dictionary<string, object> json)
		{
			PrefKey = SafeDeserialisation.GetValueOrDefault<string>(json, "PrefKey");
			Index = (int)SafeDeserialisation.GetValueOrDefault<long>(json, "Index");
			Name = SafeDeserialisation.GetValueOrDefault<string>(json, "Name");

			base.Deserialise (json);
		}

		public override void Give()
		{
			User.Instance.SetSetting(PrefKey, 1);
		}

		public bool AlreadyOwned()
		{
			int already = 0;
			User.Instance.GetSetting(PrefKey, out already);

			// Any stored value above zero counts as owned, so the 1 written by Give makes this
			// return true.
			return already > 0;
		}

	}
}

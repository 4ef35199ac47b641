/*
 * Store reward for one level of a levelled group: Give raises the user setting named by PrefKey to
 * Level, and SpriteName is what MultiStoreItem.GetSpriteKey returns for that level.
 */
using System.Collections.Generic;

namespace EvneDor.MiderelRetroMania.StoreItems
{
	[System.Serializable]public class MultiStoreLeaf : EvneDor.Store.Core.StoreRewardPackage
	{
		public string SpriteName;
		public double Value;
		public string PrefKey;
		public int Level;

		protected override void SerialiseMembers(Dictionary<string, object> json)
		{
			base.SerialiseMembers (json);
			json["$classname"] = "EvneDor.MiderelRetroMania.StoreItems.MultiStoreLeaf";

			json["SpriteName"] = SpriteName;
			json["Value"] = Value;
			json["PrefKey"] = PrefKey;
			json["Level"] = Level;
		}

		public override void Deserialise(Dictionary<string, object> json)
		{
			SpriteName = SafeDeserialisation.GetValueOrDefault<string>(json, "SpriteName");
			Value = SafeDeserialisation.GetValueOrDefault<double>(json, "Value");
			PrefKey = SafeDeserialisation.GetValueOrDefault<string>(json, "PrefKey");
			Level = (int)SafeDeserialisation.GetValueOrDefault<long>(json, "Level");

			base.Deserialise(json);
		}

		public override void Give()
		{
			int currentLevel = 0;
			User.Instance.GetSetting(PrefKey, out currentLevel);

			// Takes the larger value so the setting is never lowered: current 3 with Level 2 keeps
			// 3, current 1 with Level 2 becomes 2.
			int newLevel = System.Math.Max(Level, currentLevel);

			User.Instance.SetSetting(PrefKey, newLevel);
		}

		public string spriteName {
			get {
				return SpriteName;
			}
		}
	}
}

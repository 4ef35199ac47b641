/*
 * Store item standing for a group of levelled items held in m_GroupStoreFront, with the user's
 * level stored in the setting named by PrefKey. Give and currentItem look one level past the
 * stored value, GetSpriteKey looks at the stored level itself, and Give and GetSpriteKey cap the
 * index at the last item. SerialiseMembers writes no m_GroupStoreFront key, so it must be assigned
 * before these members run.
 */
using UnityEngine;
using EvneDor.Store.Core;
using System.Collections.Generic;

namespace EvneDor.MiderelRetroMania.StoreItems
{
	[System.Serializable]public class MultiStoreItem : BaseStoreItem
	{
		public string GroupName;

		public StoreFront m_GroupStoreFront;


		protected override void SerialiseMembers(Dictionary<string, object> json)
		{
			base.SerialiseMembers (json);
			json["$classname"] = "EvneDor.MiderelRetroMania.StoreItems.MultiStoreItem";

			json["GroupName"] = GroupName;

			json["NameKey"] = NameKey;
			json["DescriptionKey"] = DescriptionKey;
			json["PrefKey"] = PrefKey;
		}

		public override void Deserialise(Dictionary<string, object> json)
		{
			GroupName = SafeDeserialisation.GetValueOrDefault<string>(json, "GroupName");

			NameKey = SafeDeserialisation.GetValueOrDefault<string>(json, "NameKey");
			DescriptionKey = SafeDeserialisation.GetValueOrDefault<string>(json, "DescriptionKey");
			PrefKey = SafeDeserialisation.GetValueOrDefault<string>(json, "PrefKey");


			base.Deserialise (json);
		}

		public override void Give()
		{
			Debug.Log("Give() called for MultiStoreItem");

			int currentLevel = 0;
			User.Instance.GetSetting(PrefKey, out currentLevel);

			// Example with four items: stored level 1 gives index 2; stored level 3 stays at 3,
			// granting the last item again. Items must hold at least one entry.
			currentLevel = System.Math.Min( currentLevel + 1, m_GroupStoreFront.Items.Length - 1 );

			m_GroupStoreFront.Items[currentLevel].Rewards[0].Give();
		}

		public override string GetSpriteKey()
		{
			int level = 0;
			User.Instance.GetSetting(PrefKey, out level);

			level = System.Math.Min( level, m_GroupStoreFront.Items.Length - 1 );

			// The first reward of the chosen item must be a MultiStoreLeaf; otherwise as yields
			// null.
			return (m_GroupStoreFront.Items[level].Rewards[0] as MultiStoreLeaf).SpriteName;
		}

		public int numItems {
			get {
				return m_GroupStoreFront.Items.Length;
			}
		}

		public int currentLevel {
			get {
				int level = 0;
				if (User.Instance.HasSetting(PrefKey))
				{
					User.Instance.GetSetting(PrefKey, out level);
				}
				return level;
			}
		}

		public StoreItem currentItem {
			get {
				// Example with three items: level 1 returns Items[2], while level 2 returns null
				// because no next item exists.
				int nextLevel = currentLevel + 1;

				if (nextLevel < numItems) {
					return m_GroupStoreFront.Items[nextLevel];
				}
				return null;
			}
		}
	}
}

/*
 * A store item granted by setting one user preference to 1, with a sprite name returned as its
 * sprite key.
 */
using System.Collections.Generic;
using EvneDor.UserAccount.Common;
using EvneDor.Store.Core;

namespace EvneDor.MiderelRetroMania.StoreItems {
    public class SingleStoreItem : BaseStoreItem {
        public string SpriteName;
        public SingleStoreItem() {
        }
        protected override void SerialiseMembers( Dictionary<string, object> json ) {
			base.SerialiseMembers( json );
			json[ "$classname" ] = "EvneDor.MiderelRetroMania.StoreItems.SingleStoreItem";
			json[ "SpriteName" ] = SpriteName;
			// These three base keys are written again with the same values after
			// BaseStoreItem.SerialiseMembers; the $classname here overwrites the base class name.
			json[ "NameKey" ] = NameKey;
			json[ "DescriptionKey" ] = DescriptionKey;
			json[ "PrefKey" ] = PrefKey;
		}
		public override void Deserialise( Dictionary<string, object> json ) {
			SpriteName = json.GetValueOrDefault<string>( "SpriteName" );
			NameKey = json.GetValueOrDefault<string>( "NameKey" );
			DescriptionKey = json.GetValueOrDefault<string>( "DescriptionKey" );
			PrefKey = json.GetValueOrDefault<string>( "PrefKey" );
			base.Deserialise( json );
		}
		/// <summary>
		/// Logs the preference key, then sets it to 1; giving twice leaves it at 1.
		/// </summary>
		public override void Give(){
			
			UnityEngine.Debug.Log("[Store Item] awarding player "+PrefKey);
			SingletonMonoBehaviour<User>.Instance.SetSetting(PrefKey, 1);
		}
		public override string GetSpriteKey() {
			return SpriteName;
		}
    }
}

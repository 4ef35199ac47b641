/*
 * A store reward item with localisation keys and a preference key; it grants nothing itself, so
 * subclasses must override Give and GetSpriteKey or calling them throws.
 */
using System;
using System.Collections.Generic;
using EvneDor.UserAccount.Common;
using EvneDor.Store.Core;

namespace EvneDor.MiderelRetroMania.StoreItems {
    public class BaseStoreItem : EvneDor.Store.Core.StoreRewardPackage {
        public string NameKey;
        public string DescriptionKey;
        public string PrefKey;
        public BaseStoreItem() {
        }
        protected override void SerialiseMembers( Dictionary<string, object> json ) {
			base.SerialiseMembers( json );
			json[ "$classname" ] = "EvneDor.MiderelRetroMania.StoreItems.BaseStoreItem";
			json[ "NameKey" ] = NameKey;
			json[ "DescriptionKey" ] = DescriptionKey;
			json[ "PrefKey" ] = PrefKey;
		}
		public override void Deserialise( Dictionary<string, object> json ) {
			NameKey = json.GetValueOrDefault<string>( "NameKey" );
			DescriptionKey = json.GetValueOrDefault<string>( "DescriptionKey" );
			PrefKey = json.GetValueOrDefault<string>( "PrefKey" );
			base.Deserialise( json );
		}
		/// <summary>
		/// Throws rather than doing nothing, so an item type without its own Give fails as soon as
		/// Give is called.
		/// </summary>
		public override void Give() {
			throw new Exception("[SelnoRel Error] Store reward item has unhandled give reward");
		}
		/// <summary>
		/// Virtual here so item types can supply a sprite key; SingleStoreItem returns its
		/// SpriteName.
		/// </summary>
		public virtual string GetSpriteKey(){
			throw new Exception("[SelnoRel Error] Store reward item does not implement get sprite");
		}
    }
}

/*
 * A coin price for store items: it checks and deducts the user's total_coins setting and formats
 * the price for display.
 */
using System;
using System.Collections.Generic;
using EvneDor.UserAccount.Common;
using EvneDor.Store.Core;

namespace EvneDor.MiderelRetroMania.StoreItems {
    public class CoinPackage : EvneDor.Store.Core.StoreCostPackage {
        public int Coins;
        public CoinPackage() {
        }
        protected override void SerialiseMembers( Dictionary<string, object> json ) {
			base.SerialiseMembers( json );
			json[ "$classname" ] = "EvneDor.MiderelRetroMania.StoreItems.CoinPackage";
			json[ "Coins" ] = Coins;
		}
		public override void Deserialise( Dictionary<string, object> json ) {
			Coins = (int)json.GetValueOrDefault<long>( "Coins" );
			base.Deserialise( json );
		}
		 /// <summary>
		 /// Deducts only when the balance covers the price; otherwise the receipt callback gets
		 /// false with no change. It gets true only after the deduction and the gold display
		 /// refresh, which shows the balance read back after decrementing.
		 /// </summary>
		 public override void Pay(Store.Core.Recipt lRecipt){
        	int currentCoins =0;
        	SingletonMonoBehaviour<User>.Instance.GetSetting("total_coins", out currentCoins);
        	if( currentCoins < Coins ){
        		lRecipt(false);
        		return;
        	}
        	SingletonMonoBehaviour<User>.Instance.DecrementSetting("total_coins", Coins);
        	SingletonMonoBehaviour<User>.Instance.GetSetting("total_coins", out currentCoins);
        	SingletonMonoBehaviour<BelroVel.MenuController>.Instance.UpdateGoldDisplay(currentCoins);
        	lRecipt(true);
        }
        public override bool CanAfford(){
        	int currentCoins=0;
        	SingletonMonoBehaviour<User>.Instance.GetSetting("total_coins", out currentCoins);
        	
        	if(currentCoins < Coins){
        		return false;
        	}
        	return true;
        }
        /// <summary>
        /// n0 adds the current culture's group separators, then commas become dots: 12500 shown as
        /// 12,500 becomes 12.500.
        /// </summary>
        public override string CostAsString(){
        	return string.Format("{0:n0}", Coins).Replace(',', '.');
        }
    }
}

/*
 * A cost package that can never be paid: Pay always reports failure to its receipt, CanAfford
 * always returns false, and the cost is shown as Bonus. Its only field, Debug, is just serialised.
 */
using System.Collections.Generic;
using EvneDor.UserAccount.Common;
using EvneDor.Store.Core;

namespace EvneDor.MiderelRetroMania.StoreItems {
    public class DailyChallengeBlocker : EvneDor.Store.Core.StoreCostPackage {
        public string Debug;
        public DailyChallengeBlocker() {
        }
        protected override void SerialiseMembers( Dictionary<string, object> json ) {
			base.SerialiseMembers( json );
			json[ "$classname" ] = "EvneDor.MiderelRetroMania.StoreItems.DailyChallengeBlocker";
			json[ "Debug" ] = Debug;
		}
		public override void Deserialise( Dictionary<string, object> json ) {
			Debug = json.GetValueOrDefault<string>( "Debug" );
			base.Deserialise( json );
		}
		/// <summary>
		/// Nothing is deducted; the callback is invoked at once with false.
		/// </summary>
		public override void Pay(Store.Core.Recipt lRecipt){
			lRecipt(false);
		}
		public override bool CanAfford(){
			return false;
		}
		public override string CostAsString(){
			return "Bonus";
		}
    }
}

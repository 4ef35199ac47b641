/*
 * Stores the player's settings, bought upgrades, progress and daily counters in the keyed setting
 * store inherited from UserBase, reading and writing it on each access. Upgrade values combine a
 * stored level with the reward values of a store group fetched from SelnoRelController.
 * Achievement flags are cached in a bool array saved as a JSON list. Maze progress is saved as a
 * JSON object of per-maze JSON strings under package_index keys. The daily challenge and waterfall
 * counters reset when their saved date falls behind the current day, so their readers run that
 * check first.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using RMRMenu;
using UnityEngine;
using MiniJSON;
using EvneDor.Store.Core;
using EvneDor.MiderelRetroMania.StoreItems;



public class User : UserBase<User> {
    /// <summary>
    /// Setting names for values stored through UserBase. Several properties below use their own
    /// literal names instead.
    /// </summary>
    public static class Keys
    {
        public const string gold = "total_coins";
        public const string waterfallCount = "waterfall_count";
        public const string waterfallLastDate = "waterfall_lastdate";          
        
        public const string dailyChallengeCount = "daily_count";
        public const string dailyChallengeLastDate = "daily_lastdate";
        public const string dailyChallengeDay = "daily_day";

        public const string musicEnabled = "setting_music";
        public const string soundEffectEnabled = "setting_sound";
        public const string leftHandControlEnabled = "setting_lefthandcontrol";
        public const string swipeEnabled = "setting_swipecontrol";

        public const string achivementTracking = "stats_achivements";
        public const string mazeTracking = "stats_mazes";
        public const string challengeTracking = "stats_challenges";        
    }
        
    private bool m_IsInitialized = false;			
    /// <summary>
    /// Runs base.Start first, then registers four debug actions with MoonBug under ids 10 to 13. It
    /// also registers for notifications with the current two-letter language code.
    /// </summary>
    public override void Start()
    {
		base.Start();

        Application.targetFrameRate = 60;      
        
        MoonBug.AddFunction(10,"Give Gold 1k", _GiveGold);
        MoonBug.AddFunction(11,"Reset Gold", _ResetGold);
        MoonBug.AddFunction(12,"Unlock All Levels", _UnlockAllLevels);
        MoonBug.AddFunction(13,"Reset Levels", _ResetLevels);
        
        NotificationManager.Instance.RegisterForNotifications(LocalisationManager.Instance.GetLocalisationAs2CharCode());
    }
    public string currentLang()
    {
        return LocalisationManager.Instance.GetLocalisationAs2CharCode();
    }
    
    /// <summary>
    /// The first read stores the default true, so the getter also writes. The setter saves the
    /// value and passes it to AudioManager.MuteMusic.
    /// </summary>
    public bool musicEnabled {
        get {
            if(!HasSetting(Keys.musicEnabled)) {
                SetSetting(Keys.musicEnabled, true);
            }
            
            bool lEnabled;
            GetSetting(Keys.musicEnabled, out lEnabled);
            return lEnabled;
        } set {
            SetSetting(Keys.musicEnabled, value);    
            AudioManager.Instance.MuteMusic(value);
        }
    }

    /// <summary>
    /// Same pattern as musicEnabled: it defaults to true, and the setter passes the value to
    /// AudioManager.MuteSounds.
    /// </summary>
    public bool soundEnabled {
        get {
            if(!HasSetting(Keys.soundEffectEnabled)) {
                SetSetting(Keys.soundEffectEnabled, true);
            }

            bool lEnabled;
            GetSetting(Keys.soundEffectEnabled, out lEnabled);
            return lEnabled;
        } set {
            SetSetting(Keys.soundEffectEnabled, value);
            AudioManager.Instance.MuteSounds(value);
        }
    }

    /// <summary>
    /// Uses the literal "setting_lefthandcontrol", the same string as Keys.leftHandControlEnabled,
    /// and defaults to true.
    /// </summary>
    public bool leftHandControl {
        get {
            if(!HasSetting("setting_lefthandcontrol")) {
                SetSetting("setting_lefthandcontrol", true);
            }
            
            bool lEnabled;
            GetSetting("setting_lefthandcontrol", out lEnabled);
            return lEnabled;
        } set {
            SetSetting("setting_lefthandcontrol", value);            
        }
    }

    /// <summary>
    /// Defaults to false, unlike the audio and left-hand settings.
    /// </summary>
    public bool swipeControl {
        get {
            if(!HasSetting("setting_swipecontrol")) {
                SetSetting("setting_swipecontrol", false);
            }
            
            bool lEnabled;
            GetSetting("setting_swipecontrol", out lEnabled);
            return lEnabled;
        } set {
            SetSetting("setting_swipecontrol", value);            
        }
    }
	
	
	/// <summary>
	/// The stored upgrade level picks an item in the "Group_Lives" store group, and that item's
	/// first reward value is returned. The level is capped at the last item: with three items, a
	/// stored level of 5 gives index 2. With no stored level, index 0 is used, and with no such
	/// group the result is 0.
	/// </summary>
	public float itemLives {	
		get {
			StoreFront lGroup = SelnoRelController.Instance.GetStoreFront("Group_Lives");
			if(lGroup == null) {
				return 0;
			}
			
			int lSelected = 0;
			if(HasSetting("Item_MoreLives")) {
				int lLevel;
				GetSetting("Item_MoreLives", out lLevel);
				lSelected = System.Math.Min(lGroup.Items.Length-1, lLevel);
			}
			
			// Rewards[0] must be a MultiStoreLeaf. The as-cast gives null for any other reward
			// type, and reading Value then throws.
			return (float)(lGroup.Items[lSelected].Rewards[0] as MultiStoreLeaf).Value;
		}		
    }
	/// <summary>
	/// Same lookup as itemLives, using the group "Group_Time" and the level setting
	/// "Item_MoreTime".
	/// </summary>
	public float itemTime { 	
		get {
			StoreFront lGroup = SelnoRelController.Instance.GetStoreFront("Group_Time");
			if(lGroup == null) {
				return 0;
			}
			
			int lSelected = 0;
			if(HasSetting("Item_MoreTime")) {
				int lLevel;
				GetSetting("Item_MoreTime", out lLevel);
				lSelected = System.Math.Min(lGroup.Items.Length-1, lLevel);
			}
			
			return (float)(lGroup.Items[lSelected].Rewards[0] as MultiStoreLeaf).Value;
		}		
    }
	/// <summary>
	/// itemLight, itemInvincibleTime and itemGoldMultiplier repeat the itemLives lookup with their
	/// own group and level names.
	/// </summary>
	public float itemLight {
		get {
			StoreFront lGroup = SelnoRelController.Instance.GetStoreFront("Group_Light");
			if(lGroup == null) {
				return 0;
			}
			
			int lSelected = 0;
			if(HasSetting("Item_MoreLight")) {
				int lLevel;
				GetSetting("Item_MoreLight", out lLevel);
				lSelected = System.Math.Min(lGroup.Items.Length-1, lLevel);
			}
			
			return (float)(lGroup.Items[lSelected].Rewards[0] as MultiStoreLeaf).Value;
		}		
    }
	public float itemInvincibleTime {  		
		get {
			StoreFront lGroup = SelnoRelController.Instance.GetStoreFront("Group_Invincible");
			if(lGroup == null) {
				return 0;
			}
			
			int lSelected = 0;
			if(HasSetting("Item_InvincibleTime")) {
				int lLevel;
				GetSetting("Item_InvincibleTime", out lLevel);
				lSelected = System.Math.Min(lGroup.Items.Length-1, lLevel);
			}
			
			return (float)(lGroup.Items[lSelected].Rewards[0] as MultiStoreLeaf).Value;
		}		
    }
	public float itemGoldMultiplier { 		
		get {
			StoreFront lGroup = SelnoRelController.Instance.GetStoreFront("Group_Gold");
			if(lGroup == null) {
				return 0;
			}
			
			int lSelected = 0;
			if(HasSetting("Item_GoldMultiplier")) {
				int lLevel;
				GetSetting("Item_GoldMultiplier", out lLevel);
				lSelected = System.Math.Min(lGroup.Items.Length-1, lLevel);
			}
			
			return (float)(lGroup.Items[lSelected].Rewards[0] as MultiStoreLeaf).Value;
		}		
    }
    /// <summary>
    /// Owned-item flags like this one read false when the setting was never written. None of their
    /// getters stores a default.
    /// </summary>
    public bool iceSkates {
        get {
            if(HasSetting("Item_Skates")) {
				bool lOwned;
				GetSetting("Item_Skates", out lOwned);
                return lOwned;
			}
            return false;
        }
    }
    public bool timeMagnet {
        get {
			if(HasSetting("Item_TimeMagnet")) {
				bool lOwned;
				GetSetting("Item_TimeMagnet", out lOwned);
                return lOwned;
			}
            return false;
		}
    }
    public bool goldMagnet {
        get {
			if(HasSetting("Item_GoldMagnet")) {
				bool lOwned;
				GetSetting("Item_GoldMagnet", out lOwned);
                return lOwned;
			}
            return false;
		}
	}
	/// <summary>
	/// The only owned-item flag here with a setter.
	/// </summary>
	public bool superInvincible {
        get {
			if(HasSetting("Item_SuperInvincible")) {
				bool lOwned;
				GetSetting("Item_SuperInvincible", out lOwned);
                return lOwned;
			}
            return false;
		}
        set { SetSetting("Item_SuperInvincible", value); }
	}
	/// <summary>
	/// Same lookup as itemLives, but it falls back to 1 instead of 0 when "Group_ExtraTime" is
	/// missing. itemBoostPower does the same.
	/// </summary>
	public float itemExtraTime {
		get {
			StoreFront lGroup = SelnoRelController.Instance.GetStoreFront("Group_ExtraTime");
			if(lGroup == null) {
				return 1;
			}
			
			int lSelected = 0;
			if(HasSetting("Item_ExtraTime")) {
				int lLevel;
				GetSetting("Item_ExtraTime", out lLevel);
				lSelected = System.Math.Min(lGroup.Items.Length-1, lLevel);
			}
			
			return (float)(lGroup.Items[lSelected].Rewards[0] as MultiStoreLeaf).Value;
		}		
    }
	public float itemBoostPower {
		get {
			StoreFront lGroup = SelnoRelController.Instance.GetStoreFront("Group_BoostPower");
			if(lGroup == null) {
				return 1;
			}
			
			int lSelected = 0;
			if(HasSetting("Item_BoostPower")) {
				int lLevel;
				GetSetting("Item_BoostPower", out lLevel);
				lSelected = System.Math.Min(lGroup.Items.Length-1, lLevel);
			}
			
			return (float)(lGroup.Items[lSelected].Rewards[0] as MultiStoreLeaf).Value;
		}		
    }
	/// <summary>
	/// Falls back to 0 when the group is missing, like itemLives.
	/// </summary>
	public float itemFairyLight { 
		get {
			StoreFront lGroup = SelnoRelController.Instance.GetStoreFront("Group_FairyLight");
			if(lGroup == null) {
				return 0;
			}
			
			int lSelected = 0;
			if(HasSetting("Item_FairyLight")) {
				int lLevel;
				GetSetting("Item_FairyLight", out lLevel);
				lSelected = System.Math.Min(lGroup.Items.Length-1, lLevel);
			}
			
			return (float)(lGroup.Items[lSelected].Rewards[0] as MultiStoreLeaf).Value;
		}		
    }
	/// <summary>
	/// Stored as an int rather than a bool. Any positive value counts as on, and zero or negative
	/// counts as off.
	/// </summary>
	public bool autoPotion {
        get {
			if(HasSetting("Item_AutoPotion")) {
				int lState;
				GetSetting("Item_AutoPotion", out lState);
                return lState > 0;
			}
            return false;
		}
	}	
			
	#region Achivements
		/// <summary>
		/// Null until the first achievement call loads it from the setting. After that, reads use
		/// this array and every write saves the whole array back as a JSON list.
		/// </summary>
		private bool[] p_AchivementStatusCache = null;
		/// <summary>
		/// Marks one achievement and saves all flags. With no saved data and index 3, it creates
		/// bool[4] with only [3] true. With a loaded array of length 2 and index 5, the array grows
		/// to length 6 and the new slots are false.
		/// </summary>
		public void SetAchivementComplete(int lIndex) {
			//Downloading / unpacking
			string lResult;
			if(p_AchivementStatusCache == null) {
				//Check if exists
				if(HasSetting(Keys.achivementTracking)) {
					GetSetting(Keys.achivementTracking, out lResult);
			        // MiniJSON returns the list as objects, which Cast<bool> unboxes, so the saved
			        // list must hold only booleans.
			        p_AchivementStatusCache = (Json.Deserialize(lResult) as List<object>).Cast<bool>().ToArray();
                }else{
                    p_AchivementStatusCache = new bool[lIndex+1];
                    p_AchivementStatusCache[lIndex] = true;
                    
                    lResult = MiniJSON.Json.Serialize(p_AchivementStatusCache);
                    SetSetting(Keys.achivementTracking, lResult);
                }
			}
            
            if(lIndex >= p_AchivementStatusCache.Length) {
                Array.Resize(ref p_AchivementStatusCache, lIndex+1);
            }			
            
            p_AchivementStatusCache[lIndex] = true;
            lResult = MiniJSON.Json.Serialize(p_AchivementStatusCache);
            SetSetting(Keys.achivementTracking, lResult);
		}			
		/// <summary>
		/// Returns false when nothing is saved or the index is past the saved array. It can load
		/// the cache but never creates an empty one.
		/// </summary>
		public bool GetAchivementComplete(int lIndex) {
			//Downloading / unpacking
			string lResult;
			if(p_AchivementStatusCache == null) {
				//Check if exists
				if(HasSetting(Keys.achivementTracking)) {
					GetSetting(Keys.achivementTracking, out lResult);
			        p_AchivementStatusCache = (Json.Deserialize(lResult) as List<object>).Cast<bool>().ToArray();
                }else{
                    return false;
                }
			}
            
            if(lIndex >= p_AchivementStatusCache.Length) {
                return false;
            }
            
            return p_AchivementStatusCache[lIndex];
		}
	#endregion
	
	#region Mazes
        /// <summary>
        /// The setting is a JSON object whose values are themselves JSON strings, for example
        /// {"pkg_0":"{\"complete\":\"True\"}"}, so each value is decoded a second time. With no
        /// setting, an empty dictionary is returned. Each call builds a new dictionary, so edits to
        /// it are kept only by passing it to PackMazeInfo.
        /// </summary>
        public Dictionary<string, RMRMenu.MazeInfo> UnpackMazeInfo() {
            if(!HasSetting(Keys.mazeTracking)) {
                return new Dictionary<string, RMRMenu.MazeInfo>();
            }
            
            //Downloading / unpacking
            string lResult;
            GetSetting(Keys.mazeTracking, out lResult);
            var lPacket = Json.Deserialize(lResult) as Dictionary<string, object>;
            
            Dictionary<string, RMRMenu.MazeInfo> lOutput = new Dictionary<string,MazeInfo>();
            foreach(string lKey in lPacket.Keys) {
                
                var lInner = Json.Deserialize(lPacket[lKey] as string) as Dictionary<string, object>;

                Dictionary<string,string> lParams = new Dictionary<string,string>();
                foreach(string lInnerKey in lInner.Keys) {
                    // The as-cast keeps string values and turns any other JSON value into null.
                    lParams.Add(lInnerKey, lInner[lInnerKey] as string);
                }
                
                lOutput.Add(lKey, new MazeInfo(lParams));
            }
            
            return lOutput;
        }
        
        /// <summary>
        /// Inverse of UnpackMazeInfo. Each MazeInfo is serialized to its own JSON string, then the
        /// whole map is serialized and replaces the stored value.
        /// </summary>
        private void PackMazeInfo(Dictionary<string, RMRMenu.MazeInfo> lMazeInfo) {
            Dictionary<string, string> lPackage = new Dictionary<string,string>();
            foreach(string lKey in lMazeInfo.Keys) {
                lPackage[lKey] = Json.Serialize(lMazeInfo[lKey].Package());
            }
            SetSetting(Keys.mazeTracking, Json.Serialize(lPackage ));
        }
        
        /// <summary>
        /// Saves the maze under the key lPackage_lIndex. It then checks whether every maze of every
        /// eligible package is complete and, if so, completes the "Maze Master" challenge. Once all
        /// are complete, each later call completes it again.
        /// </summary>
        public void SetMazeComplete(string lPackage, int lIndex) {
            var lExisting = UnpackMazeInfo();
            string lKey = lPackage+ "_" + lIndex;
            
            var lInfo = lExisting.ContainsKey(lKey) ? lExisting[lKey] : new MazeInfo(new Dictionary<string,string>());
            lInfo.complete = true;
            
            lExisting[lKey] = lInfo;
            PackMazeInfo(lExisting);

            // Eligible packages are enabled "MazePackages" items whose single reward is a
            // MazePackageReward for a package GameCore reports as present. Maze keys are built
            // from its PrefKey, so progress saved under any other package name is not counted.
            StoreFront lGroup = SelnoRelController.Instance.GetStoreFront("MazePackages");
			foreach(StoreItem lItem in lGroup.Items) {
				
				//Collection rules
				if(!lItem.ItemEnabled) {
					continue;
				}				
				
				//Unpacking
				if(lItem.Rewards == null || lItem.Rewards.Length != 1 || !(lItem.Rewards[0] is MazePackageReward)) {
					continue;
				}
				MazePackageReward lPackageReward = lItem.Rewards[0] as MazePackageReward;
                
                if(!GameCore.Instance.MazePackageExists(lPackageReward.PrefKey))
                    continue;
                    
				
				TextAsset lMazes = Resources.Load("Maze Binary/" + lPackageReward.PrefKey + "/mazelist") as TextAsset;
                // The last split element is not counted as a maze: the text "a\nb\n" splits into
                // three parts and gives mazes 0 and 1.
                string [] lList = lMazes.text.Split('\n');
				for(int i = 0; i < lList.Length - 1; i++) {
                    string lVKey = lPackageReward.PrefKey+ "_" + i;
                    if(lExisting.ContainsKey(lVKey)) {
                        if(lExisting[lVKey].complete)
                            continue;
                    }	
    
                    // The first maze that is missing or incomplete ends the method without
                    // awarding the challenge.
                    return;
                }
            }
            FAchievementManager.Instance.CompleteChallenge("Maze Master");
			
        }
		
        /// <summary>
        /// Decodes the whole maze setting on each call. An unknown key yields a MazeInfo with
        /// complete set to false.
        /// </summary>
        public MazeInfo GetMazeInfo(string lPackage, int lIndex) {
            var lExisting = UnpackMazeInfo();
            string lKey = lPackage + "_" + lIndex;
            return lExisting.ContainsKey(lKey) ? lExisting[lKey]  : new MazeInfo(new Dictionary<string,string>());
        }
	#endregion
	#region Challenge
    /// <summary>
    /// Stores the highest completed index plus one and never lowers it. With 3 stored, completing
    /// index 1 keeps 3, and completing index 5 stores 6.
    /// </summary>
    public void SetChallengeComplete(int lIndex) {
        if(HasSetting(Keys.challengeTracking)) {
            int lOut;
			GetSetting(Keys.challengeTracking, out lOut);
            lOut = System.Math.Max(lIndex+1, lOut);
            SetSetting(Keys.challengeTracking, lOut);
        }else{
            SetSetting(Keys.challengeTracking, lIndex+1);
        }
    }
    /// <summary>
    /// Returns that stored value, which is 0 before any challenge is completed.
    /// </summary>
    public int GetCurrentChallenge() {
        if(HasSetting(Keys.challengeTracking)) {
            int lOut;
			GetSetting(Keys.challengeTracking, out lOut);
            return lOut;
        }else{
            return 0;
        }
    }
	#endregion
    #region Daily
        /// <summary>
        /// The day check runs first so that an earlier day's tokens are cleared. The day counts as
        /// complete from five tokens.
        /// </summary>
        public bool isDailyComplete() {
            this.UpdateDailyChallenge();
            int lCount = 0;
            if(HasSetting(Keys.dailyChallengeCount)) {
                GetSetting(Keys.dailyChallengeCount, out lCount);
                return lCount > 4;
            }
            return false;
        }
        /// <summary>
        /// The reward is given only when the count reaches exactly 5, so further tokens that day
        /// give nothing. It comes from the "DailyChallenge" item at the current day index. If that
        /// item's first reward is a maze package already owned, the second reward is given instead.
        /// </summary>
        public void AddDailyToken() {
            this.UpdateDailyChallenge();
            IncrementSetting(Keys.dailyChallengeCount, 1);
            
            int lCount;
            GetSetting(Keys.dailyChallengeCount, out lCount);
            
            if(lCount == 5) {
                int lDay;
                GetSetting(Keys.dailyChallengeDay, out lDay);
                
                StoreFront lDaily = SelnoRelController.Instance.GetStoreFront("DailyChallenge");
                StoreRewardPackage[] lData = lDaily.Items[lDay].Rewards;
                
                if(lData[0] is MazePackageReward) {
                    lData[ (lData[0] as MazePackageReward).AlreadyOwned() ? 1 : 0 ].Give();
                }else{
                    lData[0].Give();
                }
                
                BelroVel.MenuController.Instance.QueueNotification(LocalisationManager.Instance.GetLocalisation(LocalisationEnum.Challenge_DayComplete.ToString()));
            }
        }

        /// <summary>
        /// Time left until the end of the local day as hh:mm:ss; at 22:30:15 it returns 01:29:44.
        /// </summary>
        public string DailyTimeLeft() {
            this.UpdateDailyChallenge();

            System.DateTime now = System.DateTime.Now;
            int lHours = 23 - now.Hour;
            int lMins = 59 - now.Minute;
            int lSeconds = 59 - now.Second;        
            
            return lHours.ToString("d2") + ":" + lMins.ToString("d2") + ":" + lSeconds.ToString("d2");                 
        }
        /// <summary>
        /// Tokens collected today, read after the day check; 0 when none are stored.
        /// </summary>
        public int DailyTokens() {
            this.UpdateDailyChallenge();

            int lCount = 0;
            if(HasSetting(Keys.dailyChallengeCount)) {
                GetSetting(Keys.dailyChallengeCount, out lCount);
            }
            return lCount;
        }
        /// <summary>
        /// Index of the current day within the "DailyChallenge" store group, read after the day
        /// check.
        /// </summary>
        public int DailyDate() {
            this.UpdateDailyChallenge();
            int lDay = 0;
            if(HasSetting(Keys.dailyChallengeDay)) {
                GetSetting(Keys.dailyChallengeDay, out lDay);
            }
            return lDay;
        }

        /// <summary>
        /// Has the daily challenge day changed since we last played.
        /// </summary>
        /// <returns>true if refreshed</returns>
        public bool UpdateDailyChallenge()
        {
			// With no saved date, the 1970 default sends the first call into the skipped-day
			// branch below. The saved value is DateTime.Today ticks, so each comparison is between
			// midnights.
			DateTime lLastDate = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Local);
            if(HasSetting(Keys.dailyChallengeLastDate)) {
				long lTicks = 0;
				GetSetting(Keys.dailyChallengeLastDate, out lTicks);
                lLastDate = new DateTime(lTicks);
            }
            
			DateTime lNextValidDay = lLastDate.AddDays(1);
			DateTime lCurrentDay = DateTime.Today;

			// Exactly the next day. With five or more tokens the day index advances, capped at the
			// last DailyChallenge item; with fewer it drops back to 0. For example, day 2 with a
			// count of 5 becomes day 3 on the following day.
			if(lCurrentDay == lNextValidDay) {
                
                //Advance day after previous completion only
                int lCount = 0;
                // The date and count are written only when a count exists. Without one, the method
                // takes this branch and returns true again on each later call that day.
                if(HasSetting(Keys.dailyChallengeCount)) {
                    GetSetting(Keys.dailyChallengeCount, out lCount);
                    if(lCount > 4) {
                        IncrementSetting(Keys.dailyChallengeDay, 1);
                        
                        int lDay = 0;
                        GetSetting(Keys.dailyChallengeDay, out lDay);
                        StoreFront lDaily = SelnoRelController.Instance.GetStoreFront("DailyChallenge");
                        if(lDay >= lDaily.Items.Length) {
                            SetSetting(Keys.dailyChallengeDay, lDaily.Items.Length-1); 
                        }
                    }else{
                        SetSetting(Keys.dailyChallengeDay, 0);
                    }
                    SetSetting(Keys.dailyChallengeLastDate, lCurrentDay.Ticks);
                    SetSetting(Keys.dailyChallengeCount, 0);
                }
				return true;
            } else if(lCurrentDay > lNextValidDay) {

                // A day or more was skipped, or nothing was saved yet, so the challenge restarts
                // at day 0 with no tokens, dated today.
                SetSetting(Keys.dailyChallengeLastDate, lCurrentDay.Ticks);
                SetSetting(Keys.dailyChallengeDay, 0);
                SetSetting(Keys.dailyChallengeCount, 0);
                return true;
            }
            // Today is the saved day itself or earlier, so nothing changes.
            return false;    
        }
    #endregion
	#region Waterfall
		/// <summary>
		/// Uses the last server local time from SelnoRelController rather than the device clock.
		/// When that date is past the saved date, the count resets to 0 and the server time is
		/// saved, so reading the count can also write it.
		/// </summary>
		public int GetWaterfallWatched() {
            DateTime lLastDate = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Local);
            if(HasSetting(Keys.waterfallLastDate)) {
				long lTicks = 0;
				GetSetting(Keys.waterfallLastDate, out lTicks);
                lLastDate = new DateTime(lTicks);
            }
            
            System.DateTime lDateTime = SelnoRelController.Instance.GetLastServerLocalTime();
            if(lDateTime.Date > lLastDate.Date) {
                SetSetting(Keys.waterfallCount, 0);
                SetSetting(Keys.waterfallLastDate, lDateTime.Ticks);
            }
            
            if(HasSetting(Keys.waterfallCount)) {
                int lCount;
                GetSetting(Keys.waterfallCount, out lCount);
                return lCount;
            }

            return 0;
		}
		public void IncrementWaterfall() {
			// Going through GetWaterfallWatched applies the day reset first: a count of 3 from a
			// previous day becomes 0, and then 1 is stored.
			int lCount = GetWaterfallWatched() + 1;
            SetSetting(Keys.waterfallCount, lCount);            
		}
	#endregion
    #region Gold
        /// <summary>
        /// Adds val through the User singleton instance, then shows the new total in the menu.
        /// </summary>
        public void IncrementGold(int val) {
            SingletonMonoBehaviour<User>.Instance.IncrementSetting(Keys.gold, val);
            int lGold = 0;
            SingletonMonoBehaviour<User>.Instance.GetSetting(Keys.gold, out lGold);
            
           BelroVel.MenuController.Instance.UpdateGoldDisplay(lGold);
        }
        
        /// <summary>
        /// The setter only stores the value. Unlike IncrementGold, it does not refresh the menu
        /// display.
        /// </summary>
        public int numGold {
            get {
                if(HasSetting(Keys.gold))
                {
                    int lVal = 0;
                    SingletonMonoBehaviour<User>.Instance.GetSetting(Keys.gold, out lVal);
                    return lVal;
                }                    
                return 0;
            }
            set {
                SetSetting(Keys.gold, value);
            }
        }
    #endregion
	
	#region Statistics
		/// <summary>
		/// These statistic setters keep only a new best: with 120 stored, setting 90 leaves 120,
		/// and setting 150 stores 150. They cannot lower a stored value, and reading an unset
		/// statistic gives 0.
		/// </summary>
		public int easyScore {
			get {
                if (HasSetting("Stat_EasyScore"))
                {
                    int lVal = 0;
                    GetSetting("Stat_EasyScore", out lVal);
                    return lVal;
                }
                return 0;
			}
            set {
                int lVal = 0;
                if (HasSetting("Stat_EasyScore"))
                {
                    GetSetting("Stat_EasyScore", out lVal);
                }
                if (value > lVal)
                {
                    SetSetting("Stat_EasyScore", value);
                }
            }
		}
		public int hardScore {
			get {  
                if (HasSetting("Stat_HardScore"))
                {
                    int lVal = 0;
                    GetSetting("Stat_HardScore", out lVal);
                    return lVal;
                }
                return 0;
			}
            set {
                int lVal = 0;
                if (HasSetting("Stat_HardScore"))
                {
                    GetSetting("Stat_HardScore", out lVal);
                }
                if (value > lVal)
                {
                    SetSetting("Stat_HardScore", value);
                }
            }
		}		
		public int easyDistance {
			get {
                if (HasSetting("Stat_EasyDist"))
                {
                    int lVal = 0;
                    GetSetting("Stat_EasyDist", out lVal);
                    return lVal;
                }
                return 0;
			}
            set {
                int lVal = 0;
                if (HasSetting("Stat_EasyDist"))
                {
                    GetSetting("Stat_EasyDist", out lVal);
                }
                if (value > lVal)
                {
                    SetSetting("Stat_EasyDist", value);
                }
            }
		}
		public int hardDistance {
			get {  
                if (HasSetting("Stat_HardDist"))
                {
                    int lVal = 0;
                    GetSetting("Stat_HardDist", out lVal);
                    return lVal;
                }
                return 0;
			}
            set {
                int lVal = 0;
                if (HasSetting("Stat_HardDist"))
                {
                    GetSetting("Stat_HardDist", out lVal);
                }
                if (value > lVal)
                {
                    SetSetting("Stat_HardDist", value);
                }
            }
		}
	#endregion
	
	#region Debug
        /// <summary>
        /// Debug action that adds 1000 gold and refreshes the menu display.
        /// </summary>
        private void _GiveGold() {            
            SingletonMonoBehaviour<User>.Instance.IncrementSetting(Keys.gold, 1000);
            int lGold = 0;
            SingletonMonoBehaviour<User>.Instance.GetSetting(Keys.gold, out lGold);
            
           BelroVel.MenuController.Instance.UpdateGoldDisplay(lGold);
        }
        /// <summary>
        /// Debug action that sets gold to 0 and shows it.
        /// </summary>
        private void _ResetGold() {
            SingletonMonoBehaviour<User>.Instance.SetSetting(Keys.gold, 0);
            int lGold = 0;
            SingletonMonoBehaviour<User>.Instance.GetSetting(Keys.gold, out lGold);
            
           BelroVel.MenuController.Instance.UpdateGoldDisplay(lGold);
        }
        /// <summary>
        /// Debug action that sets challenge progress to int.MaxValue and marks every maze of every
        /// eligible package complete, using the same selection rules as SetMazeComplete. Each
        /// SetMazeComplete call rewrites the whole maze setting and reruns the Maze Master check.
        /// </summary>
        private void _UnlockAllLevels() {
			SetSetting(Keys.challengeTracking, int.MaxValue);
            
			StoreFront lGroup = SelnoRelController.Instance.GetStoreFront("MazePackages");
			foreach(StoreItem lItem in lGroup.Items) {
				
				//Collection rules
				if(!lItem.ItemEnabled) {
					continue;
				}				
				
				//Unpacking
				if(lItem.Rewards == null || lItem.Rewards.Length != 1 || !(lItem.Rewards[0] is MazePackageReward)) {
					continue;
				}
				MazePackageReward lPackageReward = lItem.Rewards[0] as MazePackageReward;
                
                if(!GameCore.Instance.MazePackageExists(lPackageReward.PrefKey))
                    continue;
                    
				
				TextAsset lMazes = Resources.Load("Maze Binary/" + lPackageReward.PrefKey + "/mazelist") as TextAsset;
                string [] lList = lMazes.text.Split('\n');
				for(int i = 0; i < lList.Length - 1; i++) {
                    string lVKey = lPackageReward.PrefKey + "_" + i;
                    SetMazeComplete(lPackageReward.PrefKey, i);
                }
            }
		}
		/// <summary>
		/// Debug action that clears challenge progress and all maze completion. Achievement flags
		/// stay as they are.
		/// </summary>
		private void _ResetLevels() {
			SetSetting(Keys.challengeTracking, 0);
            
			// An empty JSON object: no maze complete.
            SetSetting(Keys.mazeTracking, Json.Serialize(new Dictionary<string, string>()));
		}	
	#endregion
}

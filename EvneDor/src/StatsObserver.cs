/*
 * Gathers per-run statistics for metrics. Counts of loot and pickups collected live in static
 * dictionaries shared by every instance. Section starts and ends, deaths and run results are
 * logged as metric events straight away. Reset must run before any counting, because the increment
 * methods index existing keys. UpdateMetrics sends both count tables as bucketed strings and then
 * resets them for the next run.
 */
using System.Collections.Generic;

public class StatsObserver : Observer
{
	/// <summary>
	/// Counts for Gold, HangGold, Diamond and Ruby, each seeded at zero by Reset.
	/// </summary>
	static private Dictionary<Obstacle.ObstacleType, int> p_Loot;
    /// <summary>
    /// Counts for Potion, Speed, Time and Life, each seeded at zero by Reset.
    /// </summary>
    static private Dictionary<Obstacle.ObstacleType, int> p_Pickup;
	/// <summary>
	/// Turns a count table into metric parameters keyed by the obstacle type's enum name, with each
	/// count replaced by its bucket label; for example, Gold → 7 becomes "Gold" → "7".
	/// </summary>
	private static Dictionary<string,string> StatsToMetrics ( Dictionary<Obstacle.ObstacleType, int> lSource )
	{
		Dictionary<string,string> lReturn = new Dictionary<string, string>();
		foreach ( KeyValuePair<Obstacle.ObstacleType, int> lPair in lSource )
		{
			lReturn.Add(lPair.Key.ToString(),Bucket( lPair.Value )) ;
		}
		return lReturn;
	}

	
	/// <summary>
	/// Maps a count to a label. Values 0 to 10 each get their own label, and anything below 1,
	/// negatives included, reads "0". Larger values fall into 11-15, 16-20, 21-30, 31-50, 51-100
	/// and 101-200, with 201+ above that. For example, 17 fails every test up to &lt; 16 and
	/// returns "16-20".
	/// </summary>
	private static string Bucket ( int value ) 
	{
		if ( value < 1 ) { return "0"; }
		if ( value < 2 ) { return "1"; }
		if ( value < 3 ) { return "2"; }
		if ( value < 4 ) { return "3"; }
		if ( value < 5 ) { return "4"; }
		if ( value < 6 ) { return "5"; }
		if ( value < 7 ) { return "6"; }
		if ( value < 8 ) { return "7"; }
		if ( value < 9 ) { return "8"; }
		if ( value < 10 ) { return "9"; }
		if ( value < 11 ) { return "10"; }
		if ( value < 16 ) { return "11-15"; }
		if ( value < 21 ) { return "16-20"; }
		if ( value < 31 ) { return "21-30"; }
		if ( value < 51 ) { return "31-50"; }
		if ( value <101 ) { return "51-100";}
		if ( value <201 ) { return "101-200";}
		return "201+";
		}

	
	private static void IncrementLoot(GameEvent e) 
	{
		// The indexer reads an existing entry, so the type must be one Reset added; onNotify
		// routes only the four loot types here.
		int val = p_Loot[e.relevantObstacle];
		p_Loot[e.relevantObstacle] = val+1;
	}
    private static void IncrementPickup(GameEvent e)
    {
        // Same rule as IncrementLoot, but for the four pickup types.
        int val = p_Pickup[e.relevantObstacle];
        p_Pickup[e.relevantObstacle] = val + 1;
    }

	public static void Reset ()
	{
		// New dictionaries replace the old ones, and every tracked type is seeded at zero so the
		// increments and bucketing always find it.
		p_Loot = new Dictionary <Obstacle.ObstacleType, int> ();
		p_Pickup = new Dictionary <Obstacle.ObstacleType, int> ();
		p_Loot.Add(Obstacle.ObstacleType.Gold, 0);
		p_Loot.Add(Obstacle.ObstacleType.HangGold, 0);
		p_Loot.Add(Obstacle.ObstacleType.Diamond, 0);
		p_Loot.Add(Obstacle.ObstacleType.Ruby, 0);
        p_Pickup.Add(Obstacle.ObstacleType.Potion, 0);
        p_Pickup.Add(Obstacle.ObstacleType.Speed, 0);
        p_Pickup.Add(Obstacle.ObstacleType.Time, 0);
        p_Pickup.Add(Obstacle.ObstacleType.Life, 0);
	}

	public static void UpdateMetrics()
	{
		// Event names embed the current level type, giving RUN_<type>_Loot_NEW and
		// RUN_<type>_Pickups_NEW.
		string LevelType = GameCore.Instance._currentLevelType.ToString();
        MetricsManager.LogEventWithParameters("RUN_" + LevelType + "_Loot_NEW", StatsToMetrics(p_Loot), false);
        MetricsManager.LogEventWithParameters("RUN_" + LevelType + "_Pickups_NEW", StatsToMetrics(p_Pickup), false);
		
		// Resetting after logging makes the next run start from zero counts.
		Reset();
	}

	public override void onNotify(GameEvent e)
	{
		string levelType;
		switch(e.action)
		{
		// The three section events are logged under fixed names that do not depend on the level
		// type.
		case( GameEvent.GameAction.DarknessEnd):
		{
			string MetricKey = "DARKNESS_SECTION_COMPLETE";
			Dictionary<string,string> lValues = new Dictionary<string, string>(){{string.Empty, string.Empty}};
			MetricsManager.LogEventWithParameters (MetricKey, lValues, false);
			break;
		}
		case( GameEvent.GameAction.IceStart):
		{
			string MetricKey = "ICE_SECTION_STARTED";
			Dictionary<string,string> lValues = new Dictionary<string, string>(){{string.Empty, string.Empty}};
			MetricsManager.LogEventWithParameters (MetricKey, lValues, false);
			break;
		}
		case( GameEvent.GameAction.IceEnd):
		{
			string MetricKey = "ICE_SECTION_COMPLETE";
			Dictionary<string,string> lValues = new Dictionary<string, string>(){{string.Empty, string.Empty}};
			MetricsManager.LogEventWithParameters (MetricKey, lValues, false);
			break;
		}
		// Dark and ice deaths are logged under a name built from the level type, with the
		// obstacle's enum name as the Type parameter.
		case( GameEvent.GameAction.DarkDeath):
		{
			string MetricKey = GameCore.Instance._currentLevelType.ToString() + "_Death_Dark";
			Dictionary<string,string> lValues = new Dictionary<string, string>(){{ "Type", e.relevantObstacle.ToString()}};
			MetricsManager.LogEventWithParameters (MetricKey, lValues, false);
			break;
		}
		case( GameEvent.GameAction.IceDeath):
		{
			string MetricKey = GameCore.Instance._currentLevelType.ToString() + "_Death_Ice";
			Dictionary<string,string> lValues = new Dictionary<string, string>(){{"Type", e.relevantObstacle.ToString()}};
			MetricsManager.LogEventWithParameters (MetricKey, lValues, false);
			break;
		}
		case(GameEvent.GameAction.CollideItem):
			// Hitting one of the listed hazards logs a <type>_Death event at once. Pickup and loot
			// collisions only raise counters, which UpdateMetrics reports later. Any other type is
			// ignored.
			switch(e.relevantObstacle)
			{
				case(Obstacle.ObstacleType.Scylla):
				case(Obstacle.ObstacleType.Chasm):
				case(Obstacle.ObstacleType.Dynamite):
				case(Obstacle.ObstacleType.Kroko):
				case(Obstacle.ObstacleType.Cart):
				case(Obstacle.ObstacleType.Rocks):
				case(Obstacle.ObstacleType.Spider):
				case(Obstacle.ObstacleType.Stalagmite):
				{
					string MetricKey = GameCore.Instance._currentLevelType.ToString() + "_Death";
					Dictionary<string,string> lValues = new Dictionary<string, string>(){{ "Type",e.relevantObstacle.ToString()}};
					MetricsManager.LogEventWithParameters (MetricKey, lValues, false);
					break;
				}
				case(Obstacle.ObstacleType.Potion):
					IncrementPickup(e);
					break;
				case(Obstacle.ObstacleType.Speed):
					IncrementPickup(e);
					break;
				case(Obstacle.ObstacleType.Time):
					IncrementPickup(e);
					break;
				case(Obstacle.ObstacleType.Life):
					IncrementPickup(e);
					break;
					case(Obstacle.ObstacleType.Gold):
					IncrementLoot(e);
					break;
				case(Obstacle.ObstacleType.HangGold):
					IncrementLoot(e);
					break;
				case(Obstacle.ObstacleType.Diamond):
					IncrementLoot(e);
					break;
				case(Obstacle.ObstacleType.Ruby):
					IncrementLoot(e);
					break;
				default:
					break;
			}
			break;
		// Reports the run outcome from GameSession.LastSessionWon. The two infinite types log only
		// the RUN_<type>_STATS event, while maze and challenge runs also log RUN_<type>_WIN or
		// _LOSE.
		case( GameEvent.GameAction.GetScore): {
				levelType = GameCore.Instance._currentLevelType.ToString();
			switch(GameCore.Instance._currentLevelType)
			{
				case(GameCore.LevelType.INFINITE_EASY):
				case(GameCore.LevelType.INFINITE_HARD):
				{
					string MetricKey = "RUN_" + levelType + "_STATS";
					
					Dictionary<string,string> lValues = new Dictionary<string, string>(){{"Result", GameSession.LastSessionWon ? "Win" : "Lose"}};
					MetricsManager.LogEventWithParameters (MetricKey, lValues, false);
					break;
				}
				case(GameCore.LevelType.MAZE):
				case(GameCore.LevelType.CHALLENGE):
				{
					string MetricKey = "RUN_" + levelType + "_STATS";
					
					Dictionary<string,string> lValues = new Dictionary<string, string>(){{"Result", GameSession.LastSessionWon ? "Win" : "Lose"}};
					MetricsManager.LogEventWithParameters (MetricKey, lValues, false);

					string OutcomeMetricKey = "RUN_" + levelType + (GameSession.LastSessionWon ? "_WIN" : "_LOSE");
					// The Result is MAZE_ followed by CurrentSessionNum() + 1, so a return of 0
					// reports MAZE_1; challenge runs get the same MAZE_ prefix.
					lValues = new Dictionary<string, string>(){{"Result", "MAZE_" + (GameCore.Instance.CurrentSessionNum() + 1)}};
					MetricsManager.LogEventWithParameters (OutcomeMetricKey, lValues, false);
					break;
				}
				// Other level types log nothing for this event.
				default:
					break;
				}
			}
			break;
			default:
			break;
		}
	}
}

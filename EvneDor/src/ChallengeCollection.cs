/*
 * Builds and holds the twenty challenges of the easy module set, each with a name, a time limit, a
 * number, a list of level modules read from XML and up to four objectives. InitChallenges fills
 * four ChallengeObjective slots for each challenge, fetches localised text for names and
 * descriptions, and passes everything to SetupChallenge. SetupChallenge loads one empty module and
 * every named module, then keeps the objective slots whose objectiveCount is not -1. The returned
 * challenges are appended to allChallenges in call order, so list index i holds challenge i + 1.
 * ResetLocalisation later rewrites names and objective texts in place through those fixed
 * positions, so it depends on the list InitChallenges built and on the number literals in both
 * methods agreeing.
 */
using System;
using System.Collections.Generic;

// Challenge collection
public class ChallengeCollection
{
	// Class variables

	public List<Challenge> allChallenges;

	// XML
	private string xmlPath = "Level XML/levelModules_Easy/";

	/// <summary>
	/// The constructor builds nothing, so allChallenges stays null until InitChallenges runs. Any
	/// call to ResetLocalisation before that fails on the null list.
	/// </summary>
	public ChallengeCollection(){
	}

	/// <summary>
	/// Re-reads every challenge name and objective text from LocalisationManager after a language
	/// change. Counts, types, modules and timers stay as they are. This must run after
	/// InitChallenges, because it indexes allChallenges[0] to [19] directly.
	/// </summary>
	public void ResetLocalisation () {
		// allChallenges[i] holds the challenge built with number i + 1, so index 0 here is
		// challenge 1. The objectives[k] positions follow the obj1, obj2, obj3 order that
		// SetupChallenge kept for that challenge.
		allChallenges[0].name = LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeName1.ToString());
		// The number put into "_1_" repeats the objectiveCount set in InitChallenges. If a count
		// changes there, the matching literal here must change too, or the text will disagree with
		// the goal after a language switch.
		allChallenges[0].objectives[0].description = LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeDescRunDistance.ToString()).Replace("_1_", "50");
		// Index 1 is challenge 2. Each name is looked up by the text of its enum member, because
		// ToString on an enum value gives the member name, so renaming a LocalisationEnum member
		// changes the key that GetLocalisation receives.
		allChallenges[1].name = LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeName2.ToString());
		// The no-jump text takes no number because that objective's count is 0.
		allChallenges[1].objectives[0].description = LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeDescNoJump.ToString());
		// objectives[1] exists because challenge 2 keeps both obj1 and obj2. If its run-distance
		// slot were dropped in InitChallenges, the List indexer here would throw
		// ArgumentOutOfRangeException and none of the later lines in this method would run.
		allChallenges[1].objectives[1].description = LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeDescRunDistance.ToString()).Replace("_1_", "50");
		// Challenge 3 keeps a single objective, so only objectives[0] is rewritten. Its 180 time
		// limit is a number, not text, and stays as InitChallenges set it.
		allChallenges[2].name = LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeName3.ToString());
		// String.Replace swaps every "_1_" in the fetched text, so a translation that shows the
		// number twice gets it in both places. A translation with no "_1_" comes back unchanged
		// and shows no number.
		allChallenges[2].objectives[0].description = LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeDescRunDistance.ToString()).Replace("_1_", "100");
		// Challenges 4 and 5 get the same 50-distance text as challenge 1, matching their
		// identical objectives in InitChallenges.
		allChallenges[3].name = LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeName4.ToString());
		// Index 3 is challenge 4. The "50" repeats that challenge's objectiveCount, as it does at
		// index 0.
		allChallenges[3].objectives[0].description = LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeDescRunDistance.ToString()).Replace("_1_", "50");
		// Index 4 is challenge 5. Each challenge has its own name key even where objectives and
		// modules repeat.
		allChallenges[4].name = LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeName5.ToString());
		allChallenges[4].objectives[0].description = LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeDescRunDistance.ToString()).Replace("_1_", "50");
		// Challenges 3, 6 and 9 all show 100, because each was built with a run-distance count of
		// 100.
		allChallenges[5].name = LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeName6.ToString());
		// Index 5 is challenge 6, and the "100" matches the objectiveCount set for it in
		// InitChallenges.
		allChallenges[5].objectives[0].description = LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeDescRunDistance.ToString()).Replace("_1_", "100");
		// Challenge 7 has two objectives: a Dynamite jump goal in objectives[0] and a Ruby pickup
		// goal in objectives[1], each counted to 20.
		allChallenges[6].name = LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeName7.ToString());
		// "_2_" is replaced before "_1_", the same order InitChallenges uses, so both methods give
		// identical text for the same language. For example, the jump text with "_2_" set to the
		// dynamite name and "_1_" set to "20" gives the challenge 7 goal.
		allChallenges[6].objectives[0].description = LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeDescJump.ToString()).Replace("_2_", LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeAvoidDynamite.ToString())).Replace("_1_", "20");
		// This uses the same MegaGold item text that InitChallenges puts on this Ruby pickup
		// objective, so the two stay in step.
		allChallenges[6].objectives[1].description = LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeDescPickup.ToString()).Replace("_2_", LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeDescItemMegaGold.ToString())).Replace("_1_", "20");
		// Challenge 8 follows the pattern of challenge 2: the no-jump text first, then the
		// run-distance text, here with 75.
		allChallenges[7].name = LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeName8.ToString());
		allChallenges[7].objectives[0].description = LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeDescNoJump.ToString());
		// 75 must stay equal to the objectiveCount of challenge 8's obj2 in InitChallenges.
		allChallenges[7].objectives[1].description = LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeDescRunDistance.ToString()).Replace("_1_", "75");
		// Challenge 9 shares challenge 3's distance, timer and modules, so its text also carries
		// 100.
		allChallenges[8].name = LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeName9.ToString());
		allChallenges[8].objectives[0].description = LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeDescRunDistance.ToString()).Replace("_1_", "100");
		// Challenge 10's only objective is a HangGold pickup, so its item name comes from the
		// gold-ceiling key, not the plain gold key.
		allChallenges[9].name = LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeName10.ToString());
		// The "_2_" item text is itself looked up through GetLocalisation, so the sentence and the
		// item name switch language together. Because "_2_" is replaced first, a "_1_" inside the
		// item text would also receive the number.
		allChallenges[9].objectives[0].description = LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeDescPickup.ToString()).Replace("_2_", LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeDescItemGoldCeiling.ToString())).Replace("_1_", "20");
		// Challenge 11 has a Gold pickup first and a run-distance goal second, so "50" goes to
		// objectives[0] and "100" to objectives[1].
		allChallenges[10].name = LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeName11.ToString());
		// Challenges 11 to 14 and 16 all take their pickup item name from the plain Gold key.
		allChallenges[10].objectives[0].description = LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeDescPickup.ToString()).Replace("_2_", LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeDescItemGold.ToString())).Replace("_1_", "50");
		allChallenges[10].objectives[1].description = LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeDescRunDistance.ToString()).Replace("_1_", "100");
		// Challenge 12 keeps only its Gold pickup of 75. Its 120 time limit is left untouched.
		allChallenges[11].name = LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeName12.ToString());
		allChallenges[11].objectives[0].description = LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeDescPickup.ToString()).Replace("_2_", LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeDescItemGold.ToString())).Replace("_1_", "75");
		// Challenge 13 pairs a Gold pickup of 60 in objectives[0] with a run distance of 200 in
		// objectives[1].
		allChallenges[12].name = LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeName13.ToString());
		allChallenges[12].objectives[0].description = LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeDescPickup.ToString()).Replace("_2_", LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeDescItemGold.ToString())).Replace("_1_", "60");
		// 200 mirrors the objectiveCount of challenge 13's obj2.
		allChallenges[12].objectives[1].description = LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeDescRunDistance.ToString()).Replace("_1_", "200");
		// Challenge 14 doubles challenge 7's Dynamite jump count to 40 and uses a Gold pickup of
		// 100 in place of the Ruby pickup.
		allChallenges[13].name = LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeName14.ToString());
		// The count of 40 fills the same jump text used for challenges 7 and 15.
		allChallenges[13].objectives[0].description = LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeDescJump.ToString()).Replace("_2_", LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeAvoidDynamite.ToString())).Replace("_1_", "40");
		allChallenges[13].objectives[1].description = LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeDescPickup.ToString()).Replace("_2_", LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeDescItemGold.ToString())).Replace("_1_", "100");
		// Challenge 15 starts with the same two objectives as challenge 7, 20 Dynamite jumps and
		// 20 Ruby pickups, and adds a third.
		allChallenges[14].name = LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeName15.ToString());
		allChallenges[14].objectives[0].description = LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeDescJump.ToString()).Replace("_2_", LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeAvoidDynamite.ToString())).Replace("_1_", "20");
		allChallenges[14].objectives[1].description = LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeDescPickup.ToString()).Replace("_2_", LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeDescItemMegaGold.ToString())).Replace("_1_", "20");
		// Challenge 15 is the only challenge among the first sixteen with a third objective, so
		// objectives[2] exists here only because obj3 was kept in InitChallenges.
		allChallenges[14].objectives[2].description = LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeDescRunDistance.ToString()).Replace("_1_", "300");
		// Challenge 16 is the first to use the avoid text for objectives[0]. It comes from
		// challengeDescAvoid rather than challengeDescJump, matching the AVOID_OBSTACLE type set
		// in InitChallenges.
		allChallenges[15].name = LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeName16.ToString());
		// The 50 here is the Dynamite count set on challenge 16's obj1.
		allChallenges[15].objectives[0].description = LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeDescAvoid.ToString()).Replace("_2_", LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeAvoidDynamite.ToString())).Replace("_1_", "50");
		allChallenges[15].objectives[1].description = LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeDescPickup.ToString()).Replace("_2_", LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeDescItemGold.ToString())).Replace("_1_", "100");
		// Challenge 17 has three objectives in slot order: no jumps, a Diamond pickup of 10 and a
		// run distance of 200.
		allChallenges[16].name = LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeName17.ToString());
		allChallenges[16].objectives[0].description = LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeDescNoJump.ToString());
		// Diamond pickups use their own item key, with a target of 10 in both challenges 17 and
		// 19.
		allChallenges[16].objectives[1].description = LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeDescPickup.ToString()).Replace("_2_", LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeDescItemDiamond.ToString())).Replace("_1_", "10");
		// objectives[2] matches the run-distance obj3 of challenge 17.
		allChallenges[16].objectives[2].description = LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeDescRunDistance.ToString()).Replace("_1_", "200");
		// Challenge 18 pairs avoiding 30 Dynamite with a Ruby pickup of 30, described through the
		// MegaGold item key as in challenges 7 and 15.
		allChallenges[17].name = LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeName18.ToString());
		// The avoid target of 30 is repeated for challenge 20 at index 19.
		allChallenges[17].objectives[0].description = LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeDescAvoid.ToString()).Replace("_2_", LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeAvoidDynamite.ToString())).Replace("_1_", "30");
		allChallenges[17].objectives[1].description = LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeDescPickup.ToString()).Replace("_2_", LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeDescItemMegaGold.ToString())).Replace("_1_", "30");
		// Challenge 19 gets the same three texts as challenge 17, since both were built with
		// identical objectives.
		allChallenges[18].name = LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeName19.ToString());
		allChallenges[18].objectives[0].description = LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeDescNoJump.ToString());
		allChallenges[18].objectives[1].description = LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeDescPickup.ToString()).Replace("_2_", LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeDescItemDiamond.ToString())).Replace("_1_", "10");
		// objectives[2] matches the run-distance obj3 of challenge 19.
		allChallenges[18].objectives[2].description = LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeDescRunDistance.ToString()).Replace("_1_", "200");
		// Index 19 is the last one allChallenges holds after InitChallenges adds its twenty
		// challenges. This line and the two after it throw if the list is shorter.
		allChallenges[19].name = LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeName20.ToString());
		allChallenges[19].objectives[0].description = LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeDescAvoid.ToString()).Replace("_2_", LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeAvoidDynamite.ToString())).Replace("_1_", "30");
		// Only indices 0 to 19 are refreshed, so a challenge appended in InitChallenges would keep
		// the language active when it was built unless a matching block is added here.
		allChallenges[19].objectives[1].description = LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeDescPickup.ToString()).Replace("_2_", LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeDescItemMegaGold.ToString())).Replace("_1_", "30");
	}

	// Builds the list of challenges
	public void InitChallenges () {
		// This replaces the whole list, so calling InitChallenges again rebuilds all twenty
		// challenges and re-reads every module file, rather than adding to the old list.
		allChallenges = new List<Challenge>();
		// Each challenge receives four objective slots. Slots the challenge does not set keep
		// whatever ChallengeObjective gives by default. SetupChallenge then drops any slot whose
		// objectiveCount is -1.
		ChallengeObjective obj1 = new ChallengeObjective();
		// Challenge 1 fills only obj1, and ResetLocalisation reads only objectives[0] for it, so
		// none of obj2 to obj4 needs to survive SetupChallenge's filter.
		ChallengeObjective obj2 = new ChallengeObjective();
		ChallengeObjective obj3 = new ChallengeObjective();
		ChallengeObjective obj4 = new ChallengeObjective();

		// 1
		obj1.objectiveType = Challenge.ChallengeObjectiveType.RUN_DISTANCE;
		// The run-distance target is stored as a number, and its description shows the same value
		// as text.
		obj1.objectiveCount = 50;
		// The goal appears as the int objectiveCount, as the literal "50" here and again as "50"
		// in ResetLocalisation, and all three must change together. For example, raising the goal
		// to 60 needs 60 in objectiveCount and "60" in both Replace calls.
		obj1.description = LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeDescRunDistance.ToString()).Replace("_1_", "50");
		// The module list is one comma-separated string, split into 39 entries: 13 EasyEasy, 13
		// EasyMedium and 13 EasyHard. The three string parts each end in a comma, so the joins do
		// not merge two names. Entries after the first keep a leading space; SetupChallenge
		// ignores it because it reads only the third dot-separated part. The 0 is the time limit
		// and the 1 is the challenge number.
		allChallenges.Add(SetupChallenge (LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeName1.ToString()), 0, 1, ("feature.levelModules.moduleEasyEasy10.file, feature.levelModules.moduleEasyEasy16.file, feature.levelModules.moduleEasyEasy20.file, feature.levelModules.moduleEasyEasy24.file, feature.levelModules.moduleEasyEasy13.file, feature.levelModules.moduleEasyEasy32.file, feature.levelModules.moduleEasyEasy08.file, feature.levelModules.moduleEasyEasy03.file, feature.levelModules.moduleEasyEasy11.file, feature.levelModules.moduleEasyEasy06.file, feature.levelModules.moduleEasyEasy15.file, feature.levelModules.moduleEasyEasy27.file, feature.levelModules.moduleEasyEasy12.file,"+
			"feature.levelModules.moduleEasyMedium19.file, feature.levelModules.moduleEasyMedium23.file, feature.levelModules.moduleEasyMedium18.file, feature.levelModules.moduleEasyMedium43.file, feature.levelModules.moduleEasyMedium34.file, feature.levelModules.moduleEasyMedium07.file, feature.levelModules.moduleEasyMedium22.file, feature.levelModules.moduleEasyMedium29.file, feature.levelModules.moduleEasyMedium35.file, feature.levelModules.moduleEasyMedium32.file, feature.levelModules.moduleEasyMedium10.file, feature.levelModules.moduleEasyMedium42.file, feature.levelModules.moduleEasyMedium46.file,"+
			"feature.levelModules.moduleEasyHard27.file, feature.levelModules.moduleEasyHard23.file, feature.levelModules.moduleEasyHard03.file, feature.levelModules.moduleEasyHard14.file, feature.levelModules.moduleEasyHard04.file, feature.levelModules.moduleEasyHard29.file, feature.levelModules.moduleEasyHard26.file, feature.levelModules.moduleEasyHard28.file, feature.levelModules.moduleEasyHard35.file, feature.levelModules.moduleEasyHard25.file, feature.levelModules.moduleEasyHard31.file, feature.levelModules.moduleEasyHard13.file, feature.levelModules.moduleEasyHard37.file"
		).Split(','), obj1, obj2, obj3, obj4));

		// 2
		obj1 = new ChallengeObjective();
		// New objective objects are created for every challenge because SetupChallenge stores the
		// references it is given. Reusing the previous objects would make challenges share, and
		// overwrite, each other's objectives.
		obj2 = new ChallengeObjective();
		obj3 = new ChallengeObjective();
		obj4 = new ChallengeObjective();
		// JUMP_LIMIT with count 0 and failOnPass means the goal is reached only while no jump has
		// happened. The count is 0, not -1, so SetupChallenge still keeps this objective.
		obj1.objectiveType = Challenge.ChallengeObjectiveType.JUMP_LIMIT;
		// This must stay different from -1, or the objective is dropped as an unused slot.
		obj1.objectiveCount = 0;
		// failOnPass is set only on the jump-limit objectives.
		obj1.failOnPass = true;
		// The no-jump text has no "_1_" placeholder, so no number is substituted.
		obj1.description = LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeDescNoJump.ToString());
		// As the second kept slot, obj2 becomes objectives[1] of challenge 2. That is the position
		// where ResetLocalisation writes the run-distance text.
		obj2.objectiveType = Challenge.ChallengeObjectiveType.RUN_DISTANCE;
		// The distance of 50 equals challenge 1's goal. Challenge 2 adds the no-jump objective in
		// obj1 on top of it.
		obj2.objectiveCount = 50;
		obj2.description = LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeDescRunDistance.ToString()).Replace("_1_", "50");
		// Challenges 2 and 8 share this exact module list and differ only in their run distance of
		// 50 versus 75.
		allChallenges.Add(SetupChallenge (LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeName2.ToString()), 0, 2, ("feature.levelModules.moduleEasyEasy29.file, feature.levelModules.moduleEasyEasy13.file, feature.levelModules.moduleEasyEasy21.file, feature.levelModules.moduleEasyEasy10.file, feature.levelModules.moduleEasyEasy14.file, feature.levelModules.moduleEasyEasy09.file, feature.levelModules.moduleEasyEasy31.file, feature.levelModules.moduleEasyEasy22.file, feature.levelModules.moduleEasyEasy27.file, feature.levelModules.moduleEasyEasy28.file, feature.levelModules.moduleEasyEasy30.file, feature.levelModules.moduleEasyEasy25.file, feature.levelModules.moduleEasyEasy33.file,"+
			"feature.levelModules.moduleEasyMedium23.file, feature.levelModules.moduleEasyMedium25.file, feature.levelModules.moduleEasyMedium46.file, feature.levelModules.moduleEasyMedium26.file, feature.levelModules.moduleEasyMedium15.file, feature.levelModules.moduleEasyMedium49.file, feature.levelModules.moduleEasyMedium47.file, feature.levelModules.moduleEasyMedium04.file, feature.levelModules.moduleEasyMedium33.file, feature.levelModules.moduleEasyMedium34.file, feature.levelModules.moduleEasyMedium35.file, feature.levelModules.moduleEasyMedium37.file, feature.levelModules.moduleEasyMedium24.file,"+
			"feature.levelModules.moduleEasyHard10.file, feature.levelModules.moduleEasyHard36.file, feature.levelModules.moduleEasyHard32.file, feature.levelModules.moduleEasyHard21.file, feature.levelModules.moduleEasyHard31.file, feature.levelModules.moduleEasyHard14.file, feature.levelModules.moduleEasyHard03.file, feature.levelModules.moduleEasyHard24.file, feature.levelModules.moduleEasyHard23.file, feature.levelModules.moduleEasyHard05.file, feature.levelModules.moduleEasyHard30.file, feature.levelModules.moduleEasyHard38.file, feature.levelModules.moduleEasyHard09.file"
		).Split(','), obj1, obj2, obj3, obj4));

		// 3
		obj1 = new ChallengeObjective();
		obj2 = new ChallengeObjective();
		obj3 = new ChallengeObjective();
		obj4 = new ChallengeObjective();
		// Challenge 3 builds a single objective, a run distance of 100, twice the 50 used by
		// challenges 1 and 2.
		obj1.objectiveType = Challenge.ChallengeObjectiveType.RUN_DISTANCE;
		obj1.objectiveCount = 100;
		obj1.description = LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeDescRunDistance.ToString()).Replace("_1_", "100");
		// 180 is the time limit passed to SetupChallenge. Challenges 3, 6 and 9 use the same
		// 100-distance goal, the same timer and the same module list.
		allChallenges.Add(SetupChallenge (LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeName3.ToString()),180, 3, ("feature.levelModules.moduleEasyEasy35.file, feature.levelModules.moduleEasyEasy30.file, feature.levelModules.moduleEasyEasy15.file, feature.levelModules.moduleEasyEasy06.file, feature.levelModules.moduleEasyEasy31.file, feature.levelModules.moduleEasyEasy23.file, feature.levelModules.moduleEasyEasy29.file, feature.levelModules.moduleEasyEasy19.file, feature.levelModules.moduleEasyEasy33.file, feature.levelModules.moduleEasyEasy21.file, feature.levelModules.moduleEasyEasy25.file, feature.levelModules.moduleEasyEasy32.file, feature.levelModules.moduleEasyEasy18.file,"+
			"feature.levelModules.moduleEasyMedium18.file, feature.levelModules.moduleEasyMedium42.file, feature.levelModules.moduleEasyMedium47.file, feature.levelModules.moduleEasyMedium16.file, feature.levelModules.moduleEasyMedium45.file, feature.levelModules.moduleEasyMedium19.file, feature.levelModules.moduleEasyMedium20.file, feature.levelModules.moduleEasyMedium38.file, feature.levelModules.moduleEasyMedium10.file, feature.levelModules.moduleEasyMedium36.file, feature.levelModules.moduleEasyMedium35.file, feature.levelModules.moduleEasyMedium23.file, feature.levelModules.moduleEasyMedium46.file,"+
			"feature.levelModules.moduleEasyHard03.file, feature.levelModules.moduleEasyHard04.file, feature.levelModules.moduleEasyHard01.file, feature.levelModules.moduleEasyHard35.file, feature.levelModules.moduleEasyHard39.file, feature.levelModules.moduleEasyHard38.file, feature.levelModules.moduleEasyHard22.file, feature.levelModules.moduleEasyHard28.file, feature.levelModules.moduleEasyHard10.file, feature.levelModules.moduleEasyHard34.file, feature.levelModules.moduleEasyHard16.file, feature.levelModules.moduleEasyHard20.file, feature.levelModules.moduleEasyHard36.file"
		).Split(','), obj1, obj2, obj3, obj4));

		// 4
		obj1 = new ChallengeObjective();
		obj2 = new ChallengeObjective();
		obj3 = new ChallengeObjective();
		obj4 = new ChallengeObjective();
		// Challenge 4 sets up the same single 50-distance objective as challenge 1, on new
		// objects.
		obj1.objectiveType = Challenge.ChallengeObjectiveType.RUN_DISTANCE;
		obj1.objectiveCount = 50;
		obj1.description = LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeDescRunDistance.ToString()).Replace("_1_", "50");
		// Challenges 1, 4 and 5 have identical objectives, time limit and module list; only their
		// name and number differ.
		allChallenges.Add(SetupChallenge (LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeName4.ToString()), 0, 4, ("feature.levelModules.moduleEasyEasy10.file, feature.levelModules.moduleEasyEasy16.file, feature.levelModules.moduleEasyEasy20.file, feature.levelModules.moduleEasyEasy24.file, feature.levelModules.moduleEasyEasy13.file, feature.levelModules.moduleEasyEasy32.file, feature.levelModules.moduleEasyEasy08.file, feature.levelModules.moduleEasyEasy03.file, feature.levelModules.moduleEasyEasy11.file, feature.levelModules.moduleEasyEasy06.file, feature.levelModules.moduleEasyEasy15.file, feature.levelModules.moduleEasyEasy27.file, feature.levelModules.moduleEasyEasy12.file,"+
			"feature.levelModules.moduleEasyMedium19.file, feature.levelModules.moduleEasyMedium23.file, feature.levelModules.moduleEasyMedium18.file, feature.levelModules.moduleEasyMedium43.file, feature.levelModules.moduleEasyMedium34.file, feature.levelModules.moduleEasyMedium07.file, feature.levelModules.moduleEasyMedium22.file, feature.levelModules.moduleEasyMedium29.file, feature.levelModules.moduleEasyMedium35.file, feature.levelModules.moduleEasyMedium32.file, feature.levelModules.moduleEasyMedium10.file, feature.levelModules.moduleEasyMedium42.file, feature.levelModules.moduleEasyMedium46.file,"+
			"feature.levelModules.moduleEasyHard27.file, feature.levelModules.moduleEasyHard23.file, feature.levelModules.moduleEasyHard03.file, feature.levelModules.moduleEasyHard14.file, feature.levelModules.moduleEasyHard04.file, feature.levelModules.moduleEasyHard29.file, feature.levelModules.moduleEasyHard26.file, feature.levelModules.moduleEasyHard28.file, feature.levelModules.moduleEasyHard35.file, feature.levelModules.moduleEasyHard25.file, feature.levelModules.moduleEasyHard31.file, feature.levelModules.moduleEasyHard13.file, feature.levelModules.moduleEasyHard37.file"
		).Split(','), obj1, obj2, obj3, obj4));

		// 5
		obj1 = new ChallengeObjective();
		obj2 = new ChallengeObjective();
		obj3 = new ChallengeObjective();
		obj4 = new ChallengeObjective();
		obj1.objectiveType = Challenge.ChallengeObjectiveType.RUN_DISTANCE;
		obj1.objectiveCount = 50;
		obj1.description = LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeDescRunDistance.ToString()).Replace("_1_", "50");
		// The module string is written out again in full, and SetupChallenge calls
		// DeserializeModule once for every name in it, so challenges 1, 4 and 5 each make their
		// own calls for the same 39 files.
		allChallenges.Add(SetupChallenge (LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeName5.ToString()), 0, 5, ("feature.levelModules.moduleEasyEasy10.file, feature.levelModules.moduleEasyEasy16.file, feature.levelModules.moduleEasyEasy20.file, feature.levelModules.moduleEasyEasy24.file, feature.levelModules.moduleEasyEasy13.file, feature.levelModules.moduleEasyEasy32.file, feature.levelModules.moduleEasyEasy08.file, feature.levelModules.moduleEasyEasy03.file, feature.levelModules.moduleEasyEasy11.file, feature.levelModules.moduleEasyEasy06.file, feature.levelModules.moduleEasyEasy15.file, feature.levelModules.moduleEasyEasy27.file, feature.levelModules.moduleEasyEasy12.file,"+
			"feature.levelModules.moduleEasyMedium19.file, feature.levelModules.moduleEasyMedium23.file, feature.levelModules.moduleEasyMedium18.file, feature.levelModules.moduleEasyMedium43.file, feature.levelModules.moduleEasyMedium34.file, feature.levelModules.moduleEasyMedium07.file, feature.levelModules.moduleEasyMedium22.file, feature.levelModules.moduleEasyMedium29.file, feature.levelModules.moduleEasyMedium35.file, feature.levelModules.moduleEasyMedium32.file, feature.levelModules.moduleEasyMedium10.file, feature.levelModules.moduleEasyMedium42.file, feature.levelModules.moduleEasyMedium46.file,"+
			"feature.levelModules.moduleEasyHard27.file, feature.levelModules.moduleEasyHard23.file, feature.levelModules.moduleEasyHard03.file, feature.levelModules.moduleEasyHard14.file, feature.levelModules.moduleEasyHard04.file, feature.levelModules.moduleEasyHard29.file, feature.levelModules.moduleEasyHard26.file, feature.levelModules.moduleEasyHard28.file, feature.levelModules.moduleEasyHard35.file, feature.levelModules.moduleEasyHard25.file, feature.levelModules.moduleEasyHard31.file, feature.levelModules.moduleEasyHard13.file, feature.levelModules.moduleEasyHard37.file"
		).Split(','), obj1, obj2, obj3, obj4));

		// 6
		obj1 = new ChallengeObjective();
		obj2 = new ChallengeObjective();
		obj3 = new ChallengeObjective();
		obj4 = new ChallengeObjective();
		// Challenge 6 rebuilds challenge 3's objective with the same count of 100.
		obj1.objectiveType = Challenge.ChallengeObjectiveType.RUN_DISTANCE;
		obj1.objectiveCount = 100;
		obj1.description = LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeDescRunDistance.ToString()).Replace("_1_", "100");
		// The 180 and the module list match challenge 3, so challenges 3 and 6 differ only in name
		// and number.
		allChallenges.Add(SetupChallenge (LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeName6.ToString()), 180, 6, ("feature.levelModules.moduleEasyEasy35.file, feature.levelModules.moduleEasyEasy30.file, feature.levelModules.moduleEasyEasy15.file, feature.levelModules.moduleEasyEasy06.file, feature.levelModules.moduleEasyEasy31.file, feature.levelModules.moduleEasyEasy23.file, feature.levelModules.moduleEasyEasy29.file, feature.levelModules.moduleEasyEasy19.file, feature.levelModules.moduleEasyEasy33.file, feature.levelModules.moduleEasyEasy21.file, feature.levelModules.moduleEasyEasy25.file, feature.levelModules.moduleEasyEasy32.file, feature.levelModules.moduleEasyEasy18.file,"+
			"feature.levelModules.moduleEasyMedium18.file, feature.levelModules.moduleEasyMedium42.file, feature.levelModules.moduleEasyMedium47.file, feature.levelModules.moduleEasyMedium16.file, feature.levelModules.moduleEasyMedium45.file, feature.levelModules.moduleEasyMedium19.file, feature.levelModules.moduleEasyMedium20.file, feature.levelModules.moduleEasyMedium38.file, feature.levelModules.moduleEasyMedium10.file, feature.levelModules.moduleEasyMedium36.file, feature.levelModules.moduleEasyMedium35.file, feature.levelModules.moduleEasyMedium23.file, feature.levelModules.moduleEasyMedium46.file,"+
			"feature.levelModules.moduleEasyHard03.file, feature.levelModules.moduleEasyHard04.file, feature.levelModules.moduleEasyHard01.file, feature.levelModules.moduleEasyHard35.file, feature.levelModules.moduleEasyHard39.file, feature.levelModules.moduleEasyHard38.file, feature.levelModules.moduleEasyHard22.file, feature.levelModules.moduleEasyHard28.file, feature.levelModules.moduleEasyHard10.file, feature.levelModules.moduleEasyHard34.file, feature.levelModules.moduleEasyHard16.file, feature.levelModules.moduleEasyHard20.file, feature.levelModules.moduleEasyHard36.file"
		).Split(','), obj1, obj2, obj3, obj4));

		// 7
		obj1 = new ChallengeObjective();
		obj2 = new ChallengeObjective();
		obj3 = new ChallengeObjective();
		obj4 = new ChallengeObjective();
		// The jump objective is tied to the Dynamite obstacle through relevantObstacle, and its
		// description names the obstacle through "_2_".
		obj1.objectiveType = Challenge.ChallengeObjectiveType.JUMP_OBSTACLE;
		// relevantObstacle says which obstacle kind the count applies to. In this method it is set
		// only on jump, avoid and pickup objectives, never on run-distance or jump-limit ones.
		obj1.relevantObstacle = Obstacle.ObstacleType.Dynamite;
		// The target is 20 Dynamite jumps. The same value appears as "20" in the description below
		// and in ResetLocalisation.
		obj1.objectiveCount = 20;
		obj1.description = LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeDescJump.ToString()).Replace("_2_", LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeAvoidDynamite.ToString())).Replace("_1_", "20");
		// This Ruby pickup is described with the MegaGold item text. ResetLocalisation uses the
		// same text key, so both methods stay consistent.
		obj2.objectiveType = Challenge.ChallengeObjectiveType.PICKUP_ITEM;
		// obj2 counts Ruby pickups, 20 of them, and becomes objectives[1] of challenge 7.
		obj2.relevantObstacle = Obstacle.ObstacleType.Ruby;
		obj2.objectiveCount = 20;
		obj2.description = LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeDescPickup.ToString()).Replace("_2_", LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeDescItemMegaGold.ToString())).Replace("_1_", "20");
		// Challenge 7 passes 0 as its time limit, as the earlier challenges 1, 2, 4 and 5 do.
		allChallenges.Add(SetupChallenge (LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeName7.ToString()), 0, 7, ("feature.levelModules.moduleEasyEasy16.file, feature.levelModules.moduleEasyEasy32.file, feature.levelModules.moduleEasyEasy21.file, feature.levelModules.moduleEasyEasy07.file, feature.levelModules.moduleEasyEasy29.file, feature.levelModules.moduleEasyEasy26.file, feature.levelModules.moduleEasyEasy36.file, feature.levelModules.moduleEasyEasy35.file, feature.levelModules.moduleEasyEasy05.file, feature.levelModules.moduleEasyEasy11.file, feature.levelModules.moduleEasyEasy23.file, feature.levelModules.moduleEasyEasy24.file, feature.levelModules.moduleEasyEasy30.file,"+
			"feature.levelModules.moduleEasyMedium02.file, feature.levelModules.moduleEasyMedium43.file, feature.levelModules.moduleEasyMedium05.file, feature.levelModules.moduleEasyMedium29.file, feature.levelModules.moduleEasyMedium40.file, feature.levelModules.moduleEasyMedium41.file, feature.levelModules.moduleEasyMedium24.file, feature.levelModules.moduleEasyMedium13.file, feature.levelModules.moduleEasyMedium21.file, feature.levelModules.moduleEasyMedium26.file, feature.levelModules.moduleEasyMedium22.file, feature.levelModules.moduleEasyMedium18.file, feature.levelModules.moduleEasyMedium16.file,"+
			"feature.levelModules.moduleEasyHard34.file, feature.levelModules.moduleEasyHard01.file, feature.levelModules.moduleEasyHard14.file, feature.levelModules.moduleEasyHard25.file, feature.levelModules.moduleEasyHard17.file, feature.levelModules.moduleEasyHard36.file, feature.levelModules.moduleEasyHard20.file, feature.levelModules.moduleEasyHard24.file, feature.levelModules.moduleEasyHard30.file, feature.levelModules.moduleEasyHard38.file, feature.levelModules.moduleEasyHard06.file, feature.levelModules.moduleEasyHard29.file, feature.levelModules.moduleEasyHard08.file"
		).Split(','), obj1, obj2, obj3, obj4));

		// 8
		obj1 = new ChallengeObjective();
		obj2 = new ChallengeObjective();
		obj3 = new ChallengeObjective();
		obj4 = new ChallengeObjective();
		// Challenge 8 repeats challenge 2's no-jump setup: JUMP_LIMIT with a count of 0 and
		// failOnPass set.
		obj1.objectiveType = Challenge.ChallengeObjectiveType.JUMP_LIMIT;
		obj1.objectiveCount = 0;
		obj1.failOnPass = true;
		obj1.description = LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeDescNoJump.ToString());
		obj2.objectiveType = Challenge.ChallengeObjectiveType.RUN_DISTANCE;
		// 75 is the only objective value that differs from challenge 2's objectives.
		obj2.objectiveCount = 75;
		obj2.description = LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeDescRunDistance.ToString()).Replace("_1_", "75");
		// The module list is the one challenge 2 uses, so the differences are the name, the number
		// 8 and the distance.
		allChallenges.Add(SetupChallenge (LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeName8.ToString()), 0, 8, ("feature.levelModules.moduleEasyEasy29.file, feature.levelModules.moduleEasyEasy13.file, feature.levelModules.moduleEasyEasy21.file, feature.levelModules.moduleEasyEasy10.file, feature.levelModules.moduleEasyEasy14.file, feature.levelModules.moduleEasyEasy09.file, feature.levelModules.moduleEasyEasy31.file, feature.levelModules.moduleEasyEasy22.file, feature.levelModules.moduleEasyEasy27.file, feature.levelModules.moduleEasyEasy28.file, feature.levelModules.moduleEasyEasy30.file, feature.levelModules.moduleEasyEasy25.file, feature.levelModules.moduleEasyEasy33.file,"+
			"feature.levelModules.moduleEasyMedium23.file, feature.levelModules.moduleEasyMedium25.file, feature.levelModules.moduleEasyMedium46.file, feature.levelModules.moduleEasyMedium26.file, feature.levelModules.moduleEasyMedium15.file, feature.levelModules.moduleEasyMedium49.file, feature.levelModules.moduleEasyMedium47.file, feature.levelModules.moduleEasyMedium04.file, feature.levelModules.moduleEasyMedium33.file, feature.levelModules.moduleEasyMedium34.file, feature.levelModules.moduleEasyMedium35.file, feature.levelModules.moduleEasyMedium37.file, feature.levelModules.moduleEasyMedium24.file,"+
			"feature.levelModules.moduleEasyHard10.file, feature.levelModules.moduleEasyHard36.file, feature.levelModules.moduleEasyHard32.file, feature.levelModules.moduleEasyHard21.file, feature.levelModules.moduleEasyHard31.file, feature.levelModules.moduleEasyHard14.file, feature.levelModules.moduleEasyHard03.file, feature.levelModules.moduleEasyHard24.file, feature.levelModules.moduleEasyHard23.file, feature.levelModules.moduleEasyHard05.file, feature.levelModules.moduleEasyHard30.file, feature.levelModules.moduleEasyHard38.file, feature.levelModules.moduleEasyHard09.file"
		).Split(','), obj1, obj2, obj3, obj4));

		// 9
		obj1 = new ChallengeObjective();
		obj2 = new ChallengeObjective();
		obj3 = new ChallengeObjective();
		obj4 = new ChallengeObjective();
		// Challenge 9 repeats the 100-distance objective of challenges 3 and 6.
		obj1.objectiveType = Challenge.ChallengeObjectiveType.RUN_DISTANCE;
		obj1.objectiveCount = 100;
		obj1.description = LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeDescRunDistance.ToString()).Replace("_1_", "100");
		// Passing 180 and the number 9 makes this the third challenge built from the same
		// objective and module list.
		allChallenges.Add(SetupChallenge (LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeName9.ToString()) , 180,9, ("feature.levelModules.moduleEasyEasy35.file, feature.levelModules.moduleEasyEasy30.file, feature.levelModules.moduleEasyEasy15.file, feature.levelModules.moduleEasyEasy06.file, feature.levelModules.moduleEasyEasy31.file, feature.levelModules.moduleEasyEasy23.file, feature.levelModules.moduleEasyEasy29.file, feature.levelModules.moduleEasyEasy19.file, feature.levelModules.moduleEasyEasy33.file, feature.levelModules.moduleEasyEasy21.file, feature.levelModules.moduleEasyEasy25.file, feature.levelModules.moduleEasyEasy32.file, feature.levelModules.moduleEasyEasy18.file,"+
			"feature.levelModules.moduleEasyMedium18.file, feature.levelModules.moduleEasyMedium42.file, feature.levelModules.moduleEasyMedium47.file, feature.levelModules.moduleEasyMedium16.file, feature.levelModules.moduleEasyMedium45.file, feature.levelModules.moduleEasyMedium19.file, feature.levelModules.moduleEasyMedium20.file, feature.levelModules.moduleEasyMedium38.file, feature.levelModules.moduleEasyMedium10.file, feature.levelModules.moduleEasyMedium36.file, feature.levelModules.moduleEasyMedium35.file, feature.levelModules.moduleEasyMedium23.file, feature.levelModules.moduleEasyMedium46.file,"+
			"feature.levelModules.moduleEasyHard03.file, feature.levelModules.moduleEasyHard04.file, feature.levelModules.moduleEasyHard01.file, feature.levelModules.moduleEasyHard35.file, feature.levelModules.moduleEasyHard39.file, feature.levelModules.moduleEasyHard38.file, feature.levelModules.moduleEasyHard22.file, feature.levelModules.moduleEasyHard28.file, feature.levelModules.moduleEasyHard10.file, feature.levelModules.moduleEasyHard34.file, feature.levelModules.moduleEasyHard16.file, feature.levelModules.moduleEasyHard20.file, feature.levelModules.moduleEasyHard36.file"
		).Split(','), obj1, obj2, obj3, obj4));

		// 10
		obj1 = new ChallengeObjective();
		obj2 = new ChallengeObjective();
		obj3 = new ChallengeObjective();
		obj4 = new ChallengeObjective();
		// The HangGold pickup uses the gold-ceiling item text.
		obj1.objectiveType = Challenge.ChallengeObjectiveType.PICKUP_ITEM;
		// HangGold is a separate obstacle kind from Gold, and challenge 10 is the only challenge
		// here that counts it.
		obj1.relevantObstacle = Obstacle.ObstacleType.HangGold;
		// The target is 20 HangGold pickups, and the same figure is written as "20" in both
		// descriptions.
		obj1.objectiveCount = 20;
		obj1.description = LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeDescPickup.ToString()).Replace("_2_", LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeDescItemGoldCeiling.ToString())).Replace("_1_", "20");
		// Challenge 10 has one objective and a time limit of 0.
		allChallenges.Add(SetupChallenge (LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeName10.ToString()), 0, 10, ("feature.levelModules.moduleEasyEasy14.file, feature.levelModules.moduleEasyEasy26.file, feature.levelModules.moduleEasyEasy24.file, feature.levelModules.moduleEasyEasy28.file, feature.levelModules.moduleEasyEasy32.file, feature.levelModules.moduleEasyEasy11.file, feature.levelModules.moduleEasyEasy25.file, feature.levelModules.moduleEasyEasy03.file, feature.levelModules.moduleEasyEasy23.file, feature.levelModules.moduleEasyEasy33.file, feature.levelModules.moduleEasyEasy35.file, feature.levelModules.moduleEasyEasy34.file, feature.levelModules.moduleEasyEasy20.file,"+
			"feature.levelModules.moduleEasyMedium18.file, feature.levelModules.moduleEasyMedium49.file, feature.levelModules.moduleEasyMedium13.file, feature.levelModules.moduleEasyMedium09.file, feature.levelModules.moduleEasyMedium10.file, feature.levelModules.moduleEasyMedium25.file, feature.levelModules.moduleEasyMedium08.file, feature.levelModules.moduleEasyMedium14.file, feature.levelModules.moduleEasyMedium24.file, feature.levelModules.moduleEasyMedium02.file, feature.levelModules.moduleEasyMedium46.file, feature.levelModules.moduleEasyMedium23.file, feature.levelModules.moduleEasyMedium36.file,"+
			"feature.levelModules.moduleEasyHard10.file, feature.levelModules.moduleEasyHard05.file, feature.levelModules.moduleEasyHard04.file, feature.levelModules.moduleEasyHard27.file, feature.levelModules.moduleEasyHard16.file, feature.levelModules.moduleEasyHard13.file, feature.levelModules.moduleEasyHard29.file, feature.levelModules.moduleEasyHard07.file, feature.levelModules.moduleEasyHard06.file, feature.levelModules.moduleEasyHard39.file, feature.levelModules.moduleEasyHard30.file, feature.levelModules.moduleEasyHard26.file, feature.levelModules.moduleEasyHard24.file"
		).Split(','), obj1, obj2, obj3, obj4));

		// 11
		obj1 = new ChallengeObjective();
		obj2 = new ChallengeObjective();
		obj3 = new ChallengeObjective();
		obj4 = new ChallengeObjective();
		obj1.objectiveType = Challenge.ChallengeObjectiveType.PICKUP_ITEM;
		// Challenges 11 to 14 and 16 count Gold pickups. Here the target is 50.
		obj1.relevantObstacle = Obstacle.ObstacleType.Gold;
		obj1.objectiveCount = 50;
		obj1.description = LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeDescPickup.ToString()).Replace("_2_", LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeDescItemGold.ToString())).Replace("_1_", "50");
		// The second objective is a run distance of 100, placed in obj2 so that it becomes
		// objectives[1].
		obj2.objectiveType = Challenge.ChallengeObjectiveType.RUN_DISTANCE;
		obj2.objectiveCount = 100;
		obj2.description = LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeDescRunDistance.ToString()).Replace("_1_", "100");
		// 145 is the time limit for challenge 11.
		allChallenges.Add(SetupChallenge (LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeName11.ToString()),145, 11, ("feature.levelModules.moduleEasyEasy29.file, feature.levelModules.moduleEasyEasy09.file, feature.levelModules.moduleEasyEasy07.file, feature.levelModules.moduleEasyEasy15.file, feature.levelModules.moduleEasyEasy13.file, feature.levelModules.moduleEasyEasy04.file, feature.levelModules.moduleEasyEasy31.file, feature.levelModules.moduleEasyEasy16.file, feature.levelModules.moduleEasyEasy24.file, feature.levelModules.moduleEasyEasy32.file, feature.levelModules.moduleEasyEasy25.file, feature.levelModules.moduleEasyEasy30.file, feature.levelModules.moduleEasyEasy28.file,"+
			"feature.levelModules.moduleEasyMedium15.file, feature.levelModules.moduleEasyMedium48.file, feature.levelModules.moduleEasyMedium20.file, feature.levelModules.moduleEasyMedium23.file, feature.levelModules.moduleEasyMedium25.file, feature.levelModules.moduleEasyMedium29.file, feature.levelModules.moduleEasyMedium10.file, feature.levelModules.moduleEasyMedium16.file, feature.levelModules.moduleEasyMedium24.file, feature.levelModules.moduleEasyMedium43.file, feature.levelModules.moduleEasyMedium11.file, feature.levelModules.moduleEasyMedium09.file, feature.levelModules.moduleEasyMedium26.file,"+
			"feature.levelModules.moduleEasyHard04.file, feature.levelModules.moduleEasyHard03.file, feature.levelModules.moduleEasyHard22.file, feature.levelModules.moduleEasyHard16.file, feature.levelModules.moduleEasyHard35.file, feature.levelModules.moduleEasyHard36.file, feature.levelModules.moduleEasyHard37.file, feature.levelModules.moduleEasyHard13.file, feature.levelModules.moduleEasyHard33.file, feature.levelModules.moduleEasyHard31.file, feature.levelModules.moduleEasyHard02.file, feature.levelModules.moduleEasyHard06.file, feature.levelModules.moduleEasyHard01.file"
		).Split(','), obj1, obj2, obj3, obj4));

		// 12
		obj1 = new ChallengeObjective();
		obj2 = new ChallengeObjective();
		obj3 = new ChallengeObjective();
		obj4 = new ChallengeObjective();
		obj1.objectiveType = Challenge.ChallengeObjectiveType.PICKUP_ITEM;
		// Challenge 12 keeps one Gold pickup objective with a higher target of 75, and below it
		// gets a shorter time limit than challenge 11's 145.
		obj1.relevantObstacle = Obstacle.ObstacleType.Gold;
		obj1.objectiveCount = 75;
		obj1.description = LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeDescPickup.ToString()).Replace("_2_", LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeDescItemGold.ToString())).Replace("_1_", "75");
		// 120 is the time limit for challenge 12.
		allChallenges.Add(SetupChallenge (LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeName12.ToString()), 120, 12, ("feature.levelModules.moduleEasyEasy30.file, feature.levelModules.moduleEasyEasy16.file, feature.levelModules.moduleEasyEasy28.file, feature.levelModules.moduleEasyEasy22.file, feature.levelModules.moduleEasyEasy10.file, feature.levelModules.moduleEasyEasy12.file, feature.levelModules.moduleEasyEasy03.file, feature.levelModules.moduleEasyEasy32.file, feature.levelModules.moduleEasyEasy26.file, feature.levelModules.moduleEasyEasy29.file, feature.levelModules.moduleEasyEasy19.file, feature.levelModules.moduleEasyEasy18.file, feature.levelModules.moduleEasyEasy33.file,"+
			"feature.levelModules.moduleEasyMedium06.file, feature.levelModules.moduleEasyMedium11.file, feature.levelModules.moduleEasyMedium09.file, feature.levelModules.moduleEasyMedium36.file, feature.levelModules.moduleEasyMedium47.file, feature.levelModules.moduleEasyMedium41.file, feature.levelModules.moduleEasyMedium46.file, feature.levelModules.moduleEasyMedium40.file, feature.levelModules.moduleEasyMedium26.file, feature.levelModules.moduleEasyMedium39.file, feature.levelModules.moduleEasyMedium15.file, feature.levelModules.moduleEasyMedium31.file, feature.levelModules.moduleEasyMedium21.file,"+
			"feature.levelModules.moduleEasyHard34.file, feature.levelModules.moduleEasyHard23.file, feature.levelModules.moduleEasyHard18.file, feature.levelModules.moduleEasyHard29.file, feature.levelModules.moduleEasyHard35.file, feature.levelModules.moduleEasyHard30.file, feature.levelModules.moduleEasyHard24.file, feature.levelModules.moduleEasyHard16.file, feature.levelModules.moduleEasyHard21.file, feature.levelModules.moduleEasyHard14.file, feature.levelModules.moduleEasyHard36.file, feature.levelModules.moduleEasyHard37.file, feature.levelModules.moduleEasyHard17.file"
		).Split(','), obj1, obj2, obj3, obj4));

		// 13
		obj1 = new ChallengeObjective();
		obj2 = new ChallengeObjective();
		obj3 = new ChallengeObjective();
		obj4 = new ChallengeObjective();
		// Challenge 13 lowers the Gold target to 60 but adds a run distance of 200 as a second
		// objective, with a time limit of 0.
		obj1.objectiveType = Challenge.ChallengeObjectiveType.PICKUP_ITEM;
		obj1.relevantObstacle = Obstacle.ObstacleType.Gold;
		obj1.objectiveCount = 60;
		obj1.description = LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeDescPickup.ToString()).Replace("_2_", LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeDescItemGold.ToString())).Replace("_1_", "60");
		// obj2's distance of 200 is also written as "200" into objectives[1] by ResetLocalisation.
		obj2.objectiveType = Challenge.ChallengeObjectiveType.RUN_DISTANCE;
		obj2.objectiveCount = 200;
		obj2.description = LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeDescRunDistance.ToString()).Replace("_1_", "200");
		allChallenges.Add(SetupChallenge (LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeName13.ToString()), 0, 13, ("feature.levelModules.moduleEasyEasy22.file, feature.levelModules.moduleEasyEasy34.file, feature.levelModules.moduleEasyEasy04.file, feature.levelModules.moduleEasyEasy29.file, feature.levelModules.moduleEasyEasy02.file, feature.levelModules.moduleEasyEasy25.file, feature.levelModules.moduleEasyEasy31.file, feature.levelModules.moduleEasyEasy13.file, feature.levelModules.moduleEasyEasy14.file, feature.levelModules.moduleEasyEasy16.file, feature.levelModules.moduleEasyEasy03.file, feature.levelModules.moduleEasyEasy09.file, feature.levelModules.moduleEasyEasy08.file,"+
			"feature.levelModules.moduleEasyMedium26.file, feature.levelModules.moduleEasyMedium25.file, feature.levelModules.moduleEasyMedium36.file, feature.levelModules.moduleEasyMedium41.file, feature.levelModules.moduleEasyMedium17.file, feature.levelModules.moduleEasyMedium01.file, feature.levelModules.moduleEasyMedium43.file, feature.levelModules.moduleEasyMedium04.file, feature.levelModules.moduleEasyMedium27.file, feature.levelModules.moduleEasyMedium40.file, feature.levelModules.moduleEasyMedium19.file, feature.levelModules.moduleEasyMedium07.file, feature.levelModules.moduleEasyMedium03.file,"+
			"feature.levelModules.moduleEasyHard27.file, feature.levelModules.moduleEasyHard23.file, feature.levelModules.moduleEasyHard29.file, feature.levelModules.moduleEasyHard36.file, feature.levelModules.moduleEasyHard11.file, feature.levelModules.moduleEasyHard31.file, feature.levelModules.moduleEasyHard10.file, feature.levelModules.moduleEasyHard19.file, feature.levelModules.moduleEasyHard26.file, feature.levelModules.moduleEasyHard06.file, feature.levelModules.moduleEasyHard18.file, feature.levelModules.moduleEasyHard13.file, feature.levelModules.moduleEasyHard17.file"
		).Split(','), obj1, obj2, obj3, obj4));

		// 14
		obj1 = new ChallengeObjective();
		obj2 = new ChallengeObjective();
		obj3 = new ChallengeObjective();
		obj4 = new ChallengeObjective();
		// Challenge 14's first objective counts 40 jumps over Dynamite, twice challenge 7's 20.
		obj1.objectiveType = Challenge.ChallengeObjectiveType.JUMP_OBSTACLE;
		obj1.relevantObstacle = Obstacle.ObstacleType.Dynamite;
		obj1.objectiveCount = 40;
		obj1.description = LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeDescJump.ToString()).Replace("_2_", LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeAvoidDynamite.ToString())).Replace("_1_", "40");
		// The second objective counts 100 Gold pickups.
		obj2.objectiveType = Challenge.ChallengeObjectiveType.PICKUP_ITEM;
		obj2.relevantObstacle = Obstacle.ObstacleType.Gold;
		obj2.objectiveCount = 100;
		obj2.description = LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeDescPickup.ToString()).Replace("_2_", LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeDescItemGold.ToString())).Replace("_1_", "100");
		// Challenge 14 is built with a time limit of 0 and two objectives.
		allChallenges.Add(SetupChallenge (LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeName14.ToString()),0, 14, ("feature.levelModules.moduleEasyEasy14.file, feature.levelModules.moduleEasyEasy04.file, feature.levelModules.moduleEasyEasy17.file, feature.levelModules.moduleEasyEasy28.file, feature.levelModules.moduleEasyEasy29.file, feature.levelModules.moduleEasyEasy30.file, feature.levelModules.moduleEasyEasy03.file, feature.levelModules.moduleEasyEasy34.file, feature.levelModules.moduleEasyEasy18.file, feature.levelModules.moduleEasyEasy25.file, feature.levelModules.moduleEasyEasy33.file, feature.levelModules.moduleEasyEasy01.file, feature.levelModules.moduleEasyEasy09.file,"+
			"feature.levelModules.moduleEasyMedium22.file, feature.levelModules.moduleEasyMedium03.file, feature.levelModules.moduleEasyMedium25.file, feature.levelModules.moduleEasyMedium12.file, feature.levelModules.moduleEasyMedium39.file, feature.levelModules.moduleEasyMedium32.file, feature.levelModules.moduleEasyMedium17.file, feature.levelModules.moduleEasyMedium31.file, feature.levelModules.moduleEasyMedium28.file, feature.levelModules.moduleEasyMedium24.file, feature.levelModules.moduleEasyMedium41.file, feature.levelModules.moduleEasyMedium29.file, feature.levelModules.moduleEasyMedium09.file,"+
			"feature.levelModules.moduleEasyHard07.file, feature.levelModules.moduleEasyHard12.file, feature.levelModules.moduleEasyHard39.file, feature.levelModules.moduleEasyHard16.file, feature.levelModules.moduleEasyHard22.file, feature.levelModules.moduleEasyHard35.file, feature.levelModules.moduleEasyHard09.file, feature.levelModules.moduleEasyHard20.file, feature.levelModules.moduleEasyHard36.file, feature.levelModules.moduleEasyHard10.file, feature.levelModules.moduleEasyHard05.file, feature.levelModules.moduleEasyHard34.file, feature.levelModules.moduleEasyHard25.file"
		).Split(','), obj1, obj2, obj3, obj4));

		// 15
		obj1 = new ChallengeObjective();
		obj2 = new ChallengeObjective();
		obj3 = new ChallengeObjective();
		obj4 = new ChallengeObjective();
		// Challenge 15 starts with challenge 7's two objectives unchanged: 20 Dynamite jumps and
		// 20 Ruby pickups.
		obj1.objectiveType = Challenge.ChallengeObjectiveType.JUMP_OBSTACLE;
		obj1.relevantObstacle = Obstacle.ObstacleType.Dynamite;
		obj1.objectiveCount = 20;
		obj1.description = LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeDescJump.ToString()).Replace("_2_", LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeAvoidDynamite.ToString())).Replace("_1_", "20");
		obj2.objectiveType = Challenge.ChallengeObjectiveType.PICKUP_ITEM;
		obj2.relevantObstacle = Obstacle.ObstacleType.Ruby;
		obj2.objectiveCount = 20;
		obj2.description = LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeDescPickup.ToString()).Replace("_2_", LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeDescItemMegaGold.ToString())).Replace("_1_", "20");
		// obj3 is filled here, so challenge 15 keeps three objectives. ResetLocalisation relies on
		// this when it writes objectives[2].
		obj3.objectiveType = Challenge.ChallengeObjectiveType.RUN_DISTANCE;
		// 300 is the largest run distance set in this method.
		obj3.objectiveCount = 300;
		obj3.description = LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeDescRunDistance.ToString()).Replace("_1_", "300");
		// Challenge 15 passes a time limit of 0 with its three objectives.
		allChallenges.Add(SetupChallenge (LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeName15.ToString()), 0, 15,  ("feature.levelModules.moduleEasyEasy21.file, feature.levelModules.moduleEasyEasy11.file, feature.levelModules.moduleEasyEasy07.file, feature.levelModules.moduleEasyEasy24.file, feature.levelModules.moduleEasyEasy22.file, feature.levelModules.moduleEasyEasy06.file, feature.levelModules.moduleEasyEasy18.file, feature.levelModules.moduleEasyEasy02.file, feature.levelModules.moduleEasyEasy28.file, feature.levelModules.moduleEasyEasy29.file, feature.levelModules.moduleEasyEasy09.file, feature.levelModules.moduleEasyEasy04.file, feature.levelModules.moduleEasyEasy25.file,"+
			"feature.levelModules.moduleEasyMedium03.file, feature.levelModules.moduleEasyMedium22.file, feature.levelModules.moduleEasyMedium25.file, feature.levelModules.moduleEasyMedium40.file, feature.levelModules.moduleEasyMedium15.file, feature.levelModules.moduleEasyMedium39.file, feature.levelModules.moduleEasyMedium18.file, feature.levelModules.moduleEasyMedium38.file, feature.levelModules.moduleEasyMedium29.file, feature.levelModules.moduleEasyMedium23.file, feature.levelModules.moduleEasyMedium43.file, feature.levelModules.moduleEasyMedium45.file, feature.levelModules.moduleEasyMedium41.file,"+
			"feature.levelModules.moduleEasyHard20.file, feature.levelModules.moduleEasyHard01.file, feature.levelModules.moduleEasyHard27.file, feature.levelModules.moduleEasyHard17.file, feature.levelModules.moduleEasyHard35.file, feature.levelModules.moduleEasyHard22.file, feature.levelModules.moduleEasyHard11.file, feature.levelModules.moduleEasyHard36.file, feature.levelModules.moduleEasyHard15.file, feature.levelModules.moduleEasyHard28.file, feature.levelModules.moduleEasyHard23.file, feature.levelModules.moduleEasyHard04.file, feature.levelModules.moduleEasyHard33.file"
		).Split(','), obj1, obj2, obj3, obj4));

		// 16
		obj1 = new ChallengeObjective();
		obj2 = new ChallengeObjective();
		obj3 = new ChallengeObjective();
		obj4 = new ChallengeObjective();
		// AVOID_OBSTACLE uses the avoid text, while JUMP_OBSTACLE uses the jump text. Both name
		// Dynamite through "_2_".
		obj1.objectiveType = Challenge.ChallengeObjectiveType.AVOID_OBSTACLE;
		// The same Dynamite obstacle is used by the JUMP_OBSTACLE objectives of challenges 7, 14
		// and 15. Here it is paired with AVOID_OBSTACLE.
		obj1.relevantObstacle = Obstacle.ObstacleType.Dynamite;
		// The target of 50 is the highest Dynamite count set in this method.
		obj1.objectiveCount = 50;
		obj1.description = LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeDescAvoid.ToString()).Replace("_2_", LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeAvoidDynamite.ToString())).Replace("_1_", "50");
		// The second objective repeats challenge 14's Gold pickup of 100.
		obj2.objectiveType = Challenge.ChallengeObjectiveType.PICKUP_ITEM;
		obj2.relevantObstacle = Obstacle.ObstacleType.Gold;
		obj2.objectiveCount = 100;
		obj2.description = LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeDescPickup.ToString()).Replace("_2_", LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeDescItemGold.ToString())).Replace("_1_", "100");
		allChallenges.Add(SetupChallenge (LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeName16.ToString()),0, 16, ("feature.levelModules.moduleEasyEasy35.file, feature.levelModules.moduleEasyEasy23.file, feature.levelModules.moduleEasyEasy01.file, feature.levelModules.moduleEasyEasy36.file, feature.levelModules.moduleEasyEasy24.file, feature.levelModules.moduleEasyEasy28.file, feature.levelModules.moduleEasyEasy08.file, feature.levelModules.moduleEasyEasy09.file, feature.levelModules.moduleEasyEasy27.file, feature.levelModules.moduleEasyEasy32.file, feature.levelModules.moduleEasyEasy20.file, feature.levelModules.moduleEasyEasy14.file, feature.levelModules.moduleEasyEasy15.file,"+
			"feature.levelModules.moduleEasyMedium15.file, feature.levelModules.moduleEasyMedium34.file, feature.levelModules.moduleEasyMedium45.file, feature.levelModules.moduleEasyMedium03.file, feature.levelModules.moduleEasyMedium44.file, feature.levelModules.moduleEasyMedium42.file, feature.levelModules.moduleEasyMedium27.file, feature.levelModules.moduleEasyMedium01.file, feature.levelModules.moduleEasyMedium29.file, feature.levelModules.moduleEasyMedium22.file, feature.levelModules.moduleEasyMedium13.file, feature.levelModules.moduleEasyMedium37.file, feature.levelModules.moduleEasyMedium02.file,"+
			"feature.levelModules.moduleEasyHard25.file, feature.levelModules.moduleEasyHard15.file, feature.levelModules.moduleEasyHard04.file, feature.levelModules.moduleEasyHard16.file, feature.levelModules.moduleEasyHard29.file, feature.levelModules.moduleEasyHard31.file, feature.levelModules.moduleEasyHard35.file, feature.levelModules.moduleEasyHard02.file, feature.levelModules.moduleEasyHard24.file, feature.levelModules.moduleEasyHard21.file, feature.levelModules.moduleEasyHard06.file, feature.levelModules.moduleEasyHard12.file, feature.levelModules.moduleEasyHard01.file"
		).Split(','), obj1, obj2, obj3, obj4));

		// 17
		obj1 = new ChallengeObjective();
		obj2 = new ChallengeObjective();
		obj3 = new ChallengeObjective();
		obj4 = new ChallengeObjective();
		// Challenge 17 opens with the no-jump objective, the third challenge to do so after 2 and
		// 8.
		obj1.objectiveType = Challenge.ChallengeObjectiveType.JUMP_LIMIT;
		obj1.objectiveCount = 0;
		obj1.failOnPass = true;
		obj1.description = LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeDescNoJump.ToString());
		// Diamond pickups appear only in challenges 17 and 19, each with a target of 10.
		obj2.objectiveType = Challenge.ChallengeObjectiveType.PICKUP_ITEM;
		obj2.relevantObstacle = Obstacle.ObstacleType.Diamond;
		obj2.objectiveCount = 10;
		obj2.description = LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeDescPickup.ToString()).Replace("_2_", LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeDescItemDiamond.ToString())).Replace("_1_", "10");
		// obj3 holds a run distance of 200, making challenge 17 one of three challenges here, with
		// 15 and 19, that keep three objectives.
		obj3.objectiveType = Challenge.ChallengeObjectiveType.RUN_DISTANCE;
		obj3.objectiveCount = 200;
		obj3.description = LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeDescRunDistance.ToString()).Replace("_1_", "200");
		// Challenges 17 and 19 share objectives and modules but have different time limits, 180
		// and 200.
		allChallenges.Add(SetupChallenge (LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeName17.ToString()), 180, 17, ("feature.levelModules.moduleEasyEasy25.file, feature.levelModules.moduleEasyEasy04.file, feature.levelModules.moduleEasyEasy34.file, feature.levelModules.moduleEasyEasy24.file, feature.levelModules.moduleEasyEasy10.file, feature.levelModules.moduleEasyEasy28.file, feature.levelModules.moduleEasyEasy08.file, feature.levelModules.moduleEasyEasy32.file, feature.levelModules.moduleEasyEasy17.file, feature.levelModules.moduleEasyEasy12.file, feature.levelModules.moduleEasyEasy35.file, feature.levelModules.moduleEasyEasy14.file, feature.levelModules.moduleEasyEasy33.file,"+
			"feature.levelModules.moduleEasyMedium28.file, feature.levelModules.moduleEasyMedium40.file, feature.levelModules.moduleEasyMedium07.file, feature.levelModules.moduleEasyMedium25.file, feature.levelModules.moduleEasyMedium47.file, feature.levelModules.moduleEasyMedium18.file, feature.levelModules.moduleEasyMedium19.file, feature.levelModules.moduleEasyMedium02.file, feature.levelModules.moduleEasyMedium05.file, feature.levelModules.moduleEasyMedium31.file, feature.levelModules.moduleEasyMedium06.file, feature.levelModules.moduleEasyMedium26.file, feature.levelModules.moduleEasyMedium43.file,"+
			"feature.levelModules.moduleEasyHard21.file, feature.levelModules.moduleEasyHard18.file, feature.levelModules.moduleEasyHard28.file, feature.levelModules.moduleEasyHard08.file, feature.levelModules.moduleEasyHard04.file, feature.levelModules.moduleEasyHard22.file, feature.levelModules.moduleEasyHard35.file, feature.levelModules.moduleEasyHard32.file, feature.levelModules.moduleEasyHard05.file, feature.levelModules.moduleEasyHard01.file, feature.levelModules.moduleEasyHard37.file, feature.levelModules.moduleEasyHard06.file, feature.levelModules.moduleEasyHard24.file"
		).Split(','), obj1, obj2, obj3, obj4));

		// 18
		obj1 = new ChallengeObjective();
		obj2 = new ChallengeObjective();
		obj3 = new ChallengeObjective();
		obj4 = new ChallengeObjective();
		// Challenge 18 avoids 30 Dynamite, a lower target than challenge 16's 50.
		obj1.objectiveType = Challenge.ChallengeObjectiveType.AVOID_OBSTACLE;
		obj1.relevantObstacle = Obstacle.ObstacleType.Dynamite;
		obj1.objectiveCount = 30;
		obj1.description = LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeDescAvoid.ToString()).Replace("_2_", LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeAvoidDynamite.ToString())).Replace("_1_", "30");
		// Ruby pickups of 30 follow, and the Ruby item again uses the MegaGold text key.
		obj2.objectiveType = Challenge.ChallengeObjectiveType.PICKUP_ITEM;
		obj2.relevantObstacle = Obstacle.ObstacleType.Ruby;
		obj2.objectiveCount = 30;
		obj2.description = LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeDescPickup.ToString()).Replace("_2_", LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeDescItemMegaGold.ToString())).Replace("_1_", "30");
		// Challenge 18 fills no third objective and passes a time limit of 0.
		allChallenges.Add(SetupChallenge (LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeName18.ToString()), 0, 18,  ("feature.levelModules.moduleEasyEasy21.file, feature.levelModules.moduleEasyEasy10.file, feature.levelModules.moduleEasyEasy15.file, feature.levelModules.moduleEasyEasy36.file, feature.levelModules.moduleEasyEasy01.file, feature.levelModules.moduleEasyEasy31.file, feature.levelModules.moduleEasyEasy35.file, feature.levelModules.moduleEasyEasy13.file, feature.levelModules.moduleEasyEasy26.file, feature.levelModules.moduleEasyEasy29.file, feature.levelModules.moduleEasyEasy08.file, feature.levelModules.moduleEasyEasy32.file, feature.levelModules.moduleEasyEasy20.file,"+
			"feature.levelModules.moduleEasyMedium13.file, feature.levelModules.moduleEasyMedium20.file, feature.levelModules.moduleEasyMedium34.file, feature.levelModules.moduleEasyMedium44.file, feature.levelModules.moduleEasyMedium48.file, feature.levelModules.moduleEasyMedium09.file, feature.levelModules.moduleEasyMedium37.file, feature.levelModules.moduleEasyMedium31.file, feature.levelModules.moduleEasyMedium17.file, feature.levelModules.moduleEasyMedium35.file, feature.levelModules.moduleEasyMedium02.file, feature.levelModules.moduleEasyMedium38.file, feature.levelModules.moduleEasyMedium18.file,"+
			"feature.levelModules.moduleEasyHard18.file, feature.levelModules.moduleEasyHard26.file, feature.levelModules.moduleEasyHard31.file, feature.levelModules.moduleEasyHard29.file, feature.levelModules.moduleEasyHard14.file, feature.levelModules.moduleEasyHard02.file, feature.levelModules.moduleEasyHard01.file, feature.levelModules.moduleEasyHard10.file, feature.levelModules.moduleEasyHard32.file, feature.levelModules.moduleEasyHard25.file, feature.levelModules.moduleEasyHard38.file, feature.levelModules.moduleEasyHard28.file, feature.levelModules.moduleEasyHard39.file"
		).Split(','), obj1, obj2, obj3, obj4));

		// 19
		obj1 = new ChallengeObjective();
		obj2 = new ChallengeObjective();
		obj3 = new ChallengeObjective();
		obj4 = new ChallengeObjective();
		// Challenge 19 rebuilds challenge 17's three objectives on new objects: no jumps, 10
		// Diamonds and a distance of 200.
		obj1.objectiveType = Challenge.ChallengeObjectiveType.JUMP_LIMIT;
		obj1.objectiveCount = 0;
		obj1.failOnPass = true;
		obj1.description = LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeDescNoJump.ToString());
		obj2.objectiveType = Challenge.ChallengeObjectiveType.PICKUP_ITEM;
		obj2.relevantObstacle = Obstacle.ObstacleType.Diamond;
		obj2.objectiveCount = 10;
		obj2.description = LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeDescPickup.ToString()).Replace("_2_", LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeDescItemDiamond.ToString())).Replace("_1_", "10");
		obj3.objectiveType = Challenge.ChallengeObjectiveType.RUN_DISTANCE;
		obj3.objectiveCount = 200;
		obj3.description = LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeDescRunDistance.ToString()).Replace("_1_", "200");
		allChallenges.Add(SetupChallenge (LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeName19.ToString()), 200, 19, ("feature.levelModules.moduleEasyEasy25.file, feature.levelModules.moduleEasyEasy04.file, feature.levelModules.moduleEasyEasy34.file, feature.levelModules.moduleEasyEasy24.file, feature.levelModules.moduleEasyEasy10.file, feature.levelModules.moduleEasyEasy28.file, feature.levelModules.moduleEasyEasy08.file, feature.levelModules.moduleEasyEasy32.file, feature.levelModules.moduleEasyEasy17.file, feature.levelModules.moduleEasyEasy12.file, feature.levelModules.moduleEasyEasy35.file, feature.levelModules.moduleEasyEasy14.file, feature.levelModules.moduleEasyEasy33.file,"+
			"feature.levelModules.moduleEasyMedium28.file, feature.levelModules.moduleEasyMedium40.file, feature.levelModules.moduleEasyMedium07.file, feature.levelModules.moduleEasyMedium25.file, feature.levelModules.moduleEasyMedium47.file, feature.levelModules.moduleEasyMedium18.file, feature.levelModules.moduleEasyMedium19.file, feature.levelModules.moduleEasyMedium02.file, feature.levelModules.moduleEasyMedium05.file, feature.levelModules.moduleEasyMedium31.file, feature.levelModules.moduleEasyMedium06.file, feature.levelModules.moduleEasyMedium26.file, feature.levelModules.moduleEasyMedium43.file,"+
			"feature.levelModules.moduleEasyHard21.file, feature.levelModules.moduleEasyHard18.file, feature.levelModules.moduleEasyHard28.file, feature.levelModules.moduleEasyHard08.file, feature.levelModules.moduleEasyHard04.file, feature.levelModules.moduleEasyHard22.file, feature.levelModules.moduleEasyHard35.file, feature.levelModules.moduleEasyHard32.file, feature.levelModules.moduleEasyHard05.file, feature.levelModules.moduleEasyHard01.file, feature.levelModules.moduleEasyHard37.file, feature.levelModules.moduleEasyHard06.file, feature.levelModules.moduleEasyHard24.file"
		).Split(','), obj1, obj2, obj3, obj4));

		// 20
		obj1 = new ChallengeObjective();
		obj2 = new ChallengeObjective();
		obj3 = new ChallengeObjective();
		obj4 = new ChallengeObjective();
		// Challenge 20 repeats challenge 18's objectives exactly: avoid 30 Dynamite, then pick up
		// 30 Rubies.
		obj1.objectiveType = Challenge.ChallengeObjectiveType.AVOID_OBSTACLE;
		obj1.relevantObstacle = Obstacle.ObstacleType.Dynamite;
		obj1.objectiveCount = 30;
		obj1.description = LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeDescAvoid.ToString()).Replace("_2_", LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeAvoidDynamite.ToString())).Replace("_1_", "30");
		obj2.objectiveType = Challenge.ChallengeObjectiveType.PICKUP_ITEM;
		obj2.relevantObstacle = Obstacle.ObstacleType.Ruby;
		obj2.objectiveCount = 30;
		obj2.description = LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeDescPickup.ToString()).Replace("_2_", LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeDescItemMegaGold.ToString())).Replace("_1_", "30");
		// Challenges 18 and 20 share objectives and module lists, and both are untimed with a
		// limit of 0.
		allChallenges.Add(SetupChallenge (LocalisationManager.Instance.GetLocalisation(LocalisationEnum.challengeName20.ToString()), 0, 20, ("feature.levelModules.moduleEasyEasy21.file, feature.levelModules.moduleEasyEasy10.file, feature.levelModules.moduleEasyEasy15.file, feature.levelModules.moduleEasyEasy36.file, feature.levelModules.moduleEasyEasy01.file, feature.levelModules.moduleEasyEasy31.file, feature.levelModules.moduleEasyEasy35.file, feature.levelModules.moduleEasyEasy13.file, feature.levelModules.moduleEasyEasy26.file, feature.levelModules.moduleEasyEasy29.file, feature.levelModules.moduleEasyEasy08.file, feature.levelModules.moduleEasyEasy32.file, feature.levelModules.moduleEasyEasy20.file,"+
			"feature.levelModules.moduleEasyMedium13.file, feature.levelModules.moduleEasyMedium20.file, feature.levelModules.moduleEasyMedium34.file, feature.levelModules.moduleEasyMedium44.file, feature.levelModules.moduleEasyMedium48.file, feature.levelModules.moduleEasyMedium09.file, feature.levelModules.moduleEasyMedium37.file, feature.levelModules.moduleEasyMedium31.file, feature.levelModules.moduleEasyMedium17.file, feature.levelModules.moduleEasyMedium35.file, feature.levelModules.moduleEasyMedium02.file, feature.levelModules.moduleEasyMedium38.file, feature.levelModules.moduleEasyMedium18.file,"+
			"feature.levelModules.moduleEasyHard18.file, feature.levelModules.moduleEasyHard26.file, feature.levelModules.moduleEasyHard31.file, feature.levelModules.moduleEasyHard29.file, feature.levelModules.moduleEasyHard14.file, feature.levelModules.moduleEasyHard02.file, feature.levelModules.moduleEasyHard01.file, feature.levelModules.moduleEasyHard10.file, feature.levelModules.moduleEasyHard32.file, feature.levelModules.moduleEasyHard25.file, feature.levelModules.moduleEasyHard38.file, feature.levelModules.moduleEasyHard28.file, feature.levelModules.moduleEasyHard39.file"
		).Split(','), obj1, obj2, obj3, obj4));
	}
		
	/// <summary>
	/// Builds one Challenge from its name, time limit, number, module names and four objective
	/// slots. Every module named is deserialised from disk during this call, so each challenge
	/// costs 39 module loads plus the empty module.
	/// </summary>
	private Challenge SetupChallenge(string name, int timeToComplete, int challengeNum, string[] modulesString, ChallengeObjective obj1, ChallengeObjective obj2, ChallengeObjective obj3, ChallengeObjective obj4){
		// challengeModules and objectives are assigned below. emptyModules is not assigned here,
		// so the Add call relies on Challenge supplying that list itself.
		Challenge challenge = new Challenge();
		// Number of challenge
		challenge.challengeNum = challengeNum;

		// Update modules list
		challenge.challengeModules = new List<LevelModule>();

		// Name of challenge
		challenge.name = name;

		// If this challenge has a timer in it
		challenge.timeToComplete = timeToComplete;

		// Update level module list, called in order to run module
		LevelModule emptyModule = LevelInterpreter.DeserializeModule("Level XML/singleEmptyModule");
		// Every challenge deserialises its own copy of the single empty module, so none of them
		// share that object.
		challenge.emptyModules.Add(emptyModule);

		// Contains the modules we are going to load
		for (int i = 0; i < modulesString.Length; i++){
			// Split up the string so we can get the module name
			string moduleName = modulesString[i].Split('.')[2];

			// Gets the last 2 characters of the string
			string moduleNum = moduleName.Substring(moduleName.Length - 2, 2);

			// Entries are matched by substring. The checks never overlap, since no name contains
			// more than one of "EasyEasy", "EasyMedium" and "EasyHard". A name matching none of
			// them is skipped silently and adds nothing to challengeModules. For example, "
			// feature.levelModules.moduleEasyMedium07.file" splits on '.' into " feature",
			// "levelModules", "moduleEasyMedium07" and "file". Its last two characters, "07", load
			// "Level XML/levelModules_Easy/medium/medium_07". This relies on every number having
			// two digits, with a leading zero, and on there being at least three dot-separated
			// parts.
			if(moduleName.Contains("EasyEasy")){
				// The module order follows the order of names in the string, which sets the order
				// of challengeModules.
				challenge.challengeModules.Add(LevelInterpreter.DeserializeModule(xmlPath + "easy/easy_" + moduleNum));
			}
			else if(moduleName.Contains("EasyMedium")){
				// Medium names resolve to files under the medium folder with a "medium_" prefix
				// and the same two-digit suffix.
				challenge.challengeModules.Add(LevelInterpreter.DeserializeModule(xmlPath + "medium/medium_" + moduleNum));
			}
			else if(moduleName.Contains("EasyHard")){
				// For example, "feature.levelModules.moduleEasyHard03.file" gives
				// "moduleEasyHard03", the suffix "03" and the path "Level
				// XML/levelModules_Easy/hard/hard_03".
				challenge.challengeModules.Add(LevelInterpreter.DeserializeModule(xmlPath + "hard/hard_" + moduleNum));
			}
		}

		// How many objectives are necessary to complete challenge
		challenge.objectives = new List<ChallengeObjective>();
		// numObjectives takes the slot number of the last kept objective, 1 to 4. It stays 0 when
		// all four slots are -1.
		challenge.numObjectives = 0;

		// -1 in objectiveCount marks an unused slot. A count of 0 is still a real objective, as
		// with no-jump. Kept objectives go into the list in slot order, which is the order
		// ResetLocalisation indexes.
		if(obj1.objectiveCount != -1){
			// For challenge 15, obj1, obj2 and obj3 each pass this test and are added in that
			// order, and numObjectives reaches 3 at the third check.
			challenge.objectives.Add(obj1);
			// Each check overwrites numObjectives with its slot number instead of incrementing it.
			challenge.numObjectives = 1;
		}
		
		// The checks are independent. A dropped obj1 does not stop obj2 from being added, and in
		// that case obj2 becomes objectives[0].
		if(obj2.objectiveCount != -1){
			challenge.objectives.Add(obj2);
			challenge.numObjectives = 2;
		}

		// A count other than -1 in obj3 is what makes objectives[2] exist for ResetLocalisation to
		// write in challenges 15, 17 and 19.
		if(obj3.objectiveCount != -1){
			challenge.objectives.Add(obj3);
			challenge.numObjectives = 3;
		}

		// A fourth objective is only added when obj4 carries a count other than -1. None of the
		// challenges above set obj4.
		if(obj4.objectiveCount != -1){
			challenge.objectives.Add(obj4);
			challenge.numObjectives = 4;
		}

		// The challenge is not stored here. InitChallenges appends the returned object, so its
		// list position follows the order of calls.
		return challenge;

	}


}

/*
 * Builds one entry of a challenge list and, on click, asks the player to confirm and start that
 * challenge. Create clones a template and copies the challenge index and lock flag onto the clone,
 * and Click and StartGame later read those two fields. Click looks up the challenge in GameCore's
 * collection by that index and joins the localised objective lines and the time limit into one
 * message. The Yes button then calls StartGame, which reaches GameCore.StartGame through one of
 * two chains of callbacks, depending on the current game state.
 */
using System;
using UnityEngine;
using static Challenge;

namespace BelroVel
{
	public class MenuItemChallenge : MonoBehaviour
	{
		[SerializeField]
		private UILabel p_Label;
		[SerializeField]
		private GameObject p_Locked;
		[SerializeField]
		private GameObject p_Unlocked;
		/// <summary>
		/// Create sets this tween's enabled flag from lFlashing, so the entry only animates when
		/// the caller asks it to.
		/// </summary>
		[SerializeField]
		private UITweener p_Flash;

		/// <summary>
		/// A zero-based index into allChallenges. It is used for the label key, the dialog text and
		/// GameCore.StartGame, so it must be in range for that collection.
		/// </summary>
		private int p_ChallengeIndex;
		/// <summary>
		/// Set only in Create. When true, Click returns before any dialog is built.
		/// </summary>
		private bool p_ChallengeLocked;

		/// <summary>
		/// Clones this template; the label is looked up as "challengeName" plus the index from 1,
		/// so index 0 reads "challengeName1".
		/// </summary>
		public Transform Create(int lChallegenIndex, bool lLocked, bool lFlashing)
		{
			// Instantiate clones the whole GameObject, so the clone has its own copy of this
			// component. The fields below are set on the clone and the template stays as it was.
			GameObject instance = Instantiate(gameObject, Vector3.zero, Quaternion.identity) as GameObject;

			MenuItemChallenge lItem = instance.GetComponent<MenuItemChallenge>();

			lItem.p_ChallengeIndex = lChallegenIndex;
			// The object name uses the zero-based index, so index 0 is named "Challenge: 0" while
			// its label key is "challengeName1".
			instance.name = "Challenge: " + lItem.p_ChallengeIndex;
			instance.SetActive(true);

			lItem.p_ChallengeLocked = lLocked;

			lItem.p_Label.text 	= SingletonMonoBehaviour<LocalisationManager>.Instance.GetLocalisation("challengeName"+ (lChallegenIndex + 1));	
			// This is called on the clone, so only the clone's lock markers change.
			lItem._SetLocked(lItem.p_ChallengeLocked);

			lItem.p_Flash.enabled = lFlashing;

			return instance.transform;
		}
		
		/// <summary>
		/// Exactly one marker is shown: when locked is true p_Locked is active and p_Unlocked is
		/// hidden, and the reverse when it is false.
		/// </summary>
		private void _SetLocked(bool locked)
		{
			p_Locked.SetActive(locked);
			p_Unlocked.SetActive(!locked);
		}

		/// <summary>
		/// Locked challenges ignore clicks; otherwise a dialog lists the objectives and, if
		/// positive, the time limit, and Yes starts the challenge.
		/// </summary>
		public void Click()
		{
			if(p_ChallengeLocked)
				return;

			// The message starts with the localised accept text. Each resolved objective is then
			// added on its own line, prefixed by "\n* ".
			string lMessage = SingletonMonoBehaviour<LocalisationManager>.Instance.GetLocalisation(LocalisationEnum.dialogAcceptChallenge.ToString());
			// Uses the same index as Create. An index outside allChallenges throws here before any
			// dialog appears.
			ChallengeObjective[] lObjectives = SingletonMonoBehaviour<GameCore>.Instance.challengeCollection.allChallenges[this.p_ChallengeIndex].objectives.ToArray();
			for (int i = 0; i < lObjectives.Length; i++)
			{
				ChallengeObjective lObjective = lObjectives[i];
				string lObjectiveText = null;
				switch (lObjective.objectiveType)
				{
				case ChallengeObjectiveType.AVOID_OBSTACLE:
					lObjectiveText = SingletonMonoBehaviour<LocalisationManager>.Instance.GetLocalisation(LocalisationEnum.challengeDescAvoid.ToString());
					break;
				case ChallengeObjectiveType.JUMP_LIMIT:
					// A jump limit of zero reads as "no jumps" text, any other count as a maximum.
					lObjectiveText = SingletonMonoBehaviour<LocalisationManager>.Instance.GetLocalisation((lObjective.objectiveCount != 0) ? LocalisationEnum.challengeDescMaxJump.ToString() : LocalisationEnum.challengeDescNoJump.ToString());
					break;
				case ChallengeObjectiveType.JUMP_OBSTACLE:
					lObjectiveText = SingletonMonoBehaviour<LocalisationManager>.Instance.GetLocalisation(LocalisationEnum.challengeDescJump.ToString());
					break;
				case ChallengeObjectiveType.PICKUP_ITEM:
					lObjectiveText = SingletonMonoBehaviour<LocalisationManager>.Instance.GetLocalisation(LocalisationEnum.challengeDescPickup.ToString());
					break;
				case ChallengeObjectiveType.RUN_DISTANCE:
					lObjectiveText = SingletonMonoBehaviour<LocalisationManager>.Instance.GetLocalisation(LocalisationEnum.challengeDescRunDistance.ToString());
					break;
				}
				// Objectives with no obstacle match keep "UNKNOWN" in place of _2_.
				string lObstacleText = "UNKNOWN";
				// Pickup types such as Diamond and Gold are matched here as well as hazards, so
				// pickup objectives get an item name for _2_.
				switch (lObjective.relevantObstacle)
				{
				case Obstacle.ObstacleType.Chasm:
					lObstacleText = SingletonMonoBehaviour<LocalisationManager>.Instance.GetLocalisation(LocalisationEnum.challengeJumpOverHole.ToString());
					break;
				case Obstacle.ObstacleType.Dynamite:
					lObstacleText = SingletonMonoBehaviour<LocalisationManager>.Instance.GetLocalisation(LocalisationEnum.challengeAvoidDynamite.ToString());
					break;
				case Obstacle.ObstacleType.Stalagmite:
					lObstacleText = SingletonMonoBehaviour<LocalisationManager>.Instance.GetLocalisation(LocalisationEnum.challengeAvoidStalagmite.ToString());
					break;
				case Obstacle.ObstacleType.Kroko:
					lObstacleText = SingletonMonoBehaviour<LocalisationManager>.Instance.GetLocalisation(LocalisationEnum.challengeAvoidKroko.ToString());
					break;
				case Obstacle.ObstacleType.Rocks:
					lObstacleText = SingletonMonoBehaviour<LocalisationManager>.Instance.GetLocalisation(LocalisationEnum.challengeAvoidRock.ToString());
					break;
				case Obstacle.ObstacleType.Cart:
					lObstacleText = SingletonMonoBehaviour<LocalisationManager>.Instance.GetLocalisation(LocalisationEnum.challengeAvoidWagon.ToString());
					break;
				case Obstacle.ObstacleType.Spider:
					lObstacleText = SingletonMonoBehaviour<LocalisationManager>.Instance.GetLocalisation(LocalisationEnum.challengeAvoidSpider.ToString());
					break;
				case Obstacle.ObstacleType.Diamond:
					lObstacleText = SingletonMonoBehaviour<LocalisationManager>.Instance.GetLocalisation(LocalisationEnum.challengeDescItemDiamond.ToString());
					break;
				case Obstacle.ObstacleType.Gold:
					lObstacleText = SingletonMonoBehaviour<LocalisationManager>.Instance.GetLocalisation(LocalisationEnum.challengeDescItemGold.ToString());
					break;
				case Obstacle.ObstacleType.HangGold:
					lObstacleText = SingletonMonoBehaviour<LocalisationManager>.Instance.GetLocalisation(LocalisationEnum.challengeDescItemGoldCeiling.ToString());
					break;
				case Obstacle.ObstacleType.Ruby:
					lObstacleText = SingletonMonoBehaviour<LocalisationManager>.Instance.GetLocalisation(LocalisationEnum.challengeDescItemMegaGold.ToString());
					break;
				}
				// Objective types with no text are logged and left out of the message rather than
				// shown empty.
				if (lObjectiveText == null)
				{
					MoonBug.Log("[Challenge] could not resolve challenge to a string description", false);
				}
				else
				{
					// In the localised text, _1_ takes the objective count and _2_ the obstacle
					// name.
					lObjectiveText = lObjectiveText.Replace("_1_", lObjective.objectiveCount.ToString());
					lObjectiveText = lObjectiveText.Replace("_2_", lObstacleText);
					lMessage = lMessage + "\n* " + lObjectiveText;
				}
			}
			// Reads the same challenge entry again. A time of zero or less adds no line; a time of
			// 30 appends "\n", the localised label, a space and "30s".
			float lTimeToComplete = SingletonMonoBehaviour<GameCore>.Instance.challengeCollection.allChallenges[this.p_ChallengeIndex].timeToComplete;
			if (lTimeToComplete > 0f)
			{
				lMessage = lMessage + "\n" + SingletonMonoBehaviour<LocalisationManager>.Instance.GetLocalisation(LocalisationEnum.challengeTimeToComplete.ToString()) + " " + lTimeToComplete.ToString() + "s";
			}
			// Only the Yes button gets a callback, which runs StartGame. The No button is given
			// null.
			SingletonMonoBehaviour<DialogPanel>.Instance.ShowDialog(700, 400, lMessage, SingletonMonoBehaviour<LocalisationManager>.Instance.GetLocalisation(LocalisationEnum.dialogButtonYes.ToString()),null, delegate()
			{
				StartGame();
			}, SingletonMonoBehaviour<LocalisationManager>.Instance.GetLocalisation(LocalisationEnum.dialogButtonNo.ToString()), null, null);
		}

		/// <summary>
		/// From the main menu the intro plays first; from anywhere else the panels clear, the
		/// screen fades and any minigame and death scene end before the challenge starts.
		/// </summary>
		public void StartGame()
		{
			// The menu state is the only case that plays the intro. Every other state takes the
			// clear-and-fade path.
			if(SingletonMonoBehaviour<GameCore>.Instance.currentState == GameCore.GameState.STATE_SHOW_MENU)
			{
				// The challenge starts only when the intro's callback fires, not when this call
				// returns.
				SingletonMonoBehaviour<MenuController>.Instance.PlayGameIntro(new BelroVelDelegate(delegate()
				{
			        SingletonMonoBehaviour<GameCore>.Instance.StartGame(GameCore.LevelType.CHALLENGE, p_ChallengeIndex);
				}));
			}
			else
			{
				// The callbacks are nested, so each step waits for the one before it: panels clear
				// first, then the screen fades, then the cleanup and start run.
				SingletonMonoBehaviour<MenuController>.Instance.ClearPanels(false, new BelroVelDelegate(delegate() 
				{
					SingletonMonoBehaviour<MenuController>.Instance.FadeOutBlack(new EventDelegate(delegate() {
						// The minigame, the death scene and the challenge backdrop are all ended
						// or turned off in the same callback, just before GameCore.StartGame runs.
						SingletonMonoBehaviour<MinigameManager>.Instance.EndMinigame();
						SingletonMonoBehaviour<DeathController>.Instance.EndDeathScene();							
						SingletonMonoBehaviour<MenuController>.Instance.challengeBackdrop = false;
				        SingletonMonoBehaviour<GameCore>.Instance.StartGame(GameCore.LevelType.CHALLENGE, p_ChallengeIndex);
					}));
				}));
			}
		}
	}
}

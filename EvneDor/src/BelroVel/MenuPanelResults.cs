/*
 * Shows the results screen. For each collectable, for distance and for time it shows the per-unit
 * score, the count from ScoreObserver and their product, and it reports the summed total to
 * ObserverManager. SetScore fills every label at once. PlayJingle adds one category to an animated
 * running total per call, in the fixed order gold, high gold, ruby, diamond, fairy diamond,
 * distance, time. The continue button opens maze selection for easy endless runs, or restarts the
 * game after a black fade; exit returns to the menu after a white fade.
 */
using UnityEngine;
using Extension;

namespace BelroVel
{
	public class MenuPanelResults : MenuPanelBase
	{
		[SerializeField]
		private UILabel p_Comment		= null;

		[SerializeField]
		private UILabel p_score			= null;
		
		[SerializeField,Header("Score")]
		private UILabel p_ScoreGold		= null;
		
		[SerializeField]
		private UILabel p_ScoreGoldHigh		= null;

		[SerializeField]
		private UILabel p_ScoreRuby		= null;
		
		[SerializeField]
		private UILabel p_ScoreDiamond	= null;

		[SerializeField]
		private UILabel p_ScoreFairyDiamond	= null;
		
		[SerializeField]
		private UILabel p_ScoreDistance	= null;
		
		[SerializeField]
		private UILabel p_ScoreTime		= null;

		[SerializeField,Header("Amount")]
		private UILabel p_AmountGold		= null;

		[SerializeField]
		private UILabel p_AmountGoldHigh		= null;

		[SerializeField]
		private UILabel p_AmountRuby		= null;
		
		[SerializeField]
		private UILabel p_AmountDiamond	= null;

		[SerializeField]
		private UILabel p_AmountFairyDiamond	= null;
		
		[SerializeField]
		private UILabel p_AmountDistance	= null;
		
		[SerializeField]
		private UILabel p_AmountTime		= null;

		[SerializeField,Header("Total")]
		private UILabel p_TotalGold		= null;

		[SerializeField]
		private UILabel p_TotalGoldHigh		= null;

		[SerializeField]
		private UILabel p_TotalRuby		= null;
		
		[SerializeField]
		private UILabel p_TotalDiamond	= null;

		[SerializeField]
		private UILabel p_TotalFairyDiamond	= null;
		
		[SerializeField]
		private UILabel p_TotalDistance	= null;
		
		[SerializeField]
		private UILabel p_TotalTime		= null;

		/// <summary>
		/// p_ItemIndex picks the category PlayJingle adds next, and p_RunningTotal is the animated
		/// score in p_score; both restart at 0 in OnEnable. p_TimeLeft holds the whole seconds set
		/// by SetScore and is read again by PlayJingle.
		/// </summary>
		int	p_ItemIndex					= 0;
		int p_RunningTotal				= 0;
		int p_TimeLeft					= 0;

		[SerializeField,Header("Other")]
		private UITweener[] p_ScoreTweens = null;
		
		[SerializeField]
		private UILabel p_HighScore		= null;

		[SerializeField]
		private UILabel p_Continue		= null;

		[SerializeField]
		private MenuPanelSelectMazeNew p_SelectMaze = null;
		
		void Awake()
		{
			gameObject.SetActive(false);
		}
		
		void OnEnable()
		{
			p_ItemIndex = 0;
			p_RunningTotal = 0;
			p_score.text = p_RunningTotal.ToString();

			// Easy endless offers Continue and every other level type offers Retry; PlayAgain
			// branches on the same test.
			var continueKey = (SingletonMonoBehaviour<GameCore>.Instance._currentLevelType == GameCore.LevelType.INFINITE_EASY) ? "menuButtonContinue" : "menuButtonRetry";
			p_Continue.text = SingletonMonoBehaviour<LocalisationManager>.Instance.GetLocalisation(continueKey);
		}
		
		public void SetScore(
            int lDist, 
            int lDistBest, 
            int lScore,
            int lScoreBest,
            string lComment
            )
		{
			p_Comment.text = lComment;
			
			// Restarts the score tweens so the reveal plays from the beginning for each result.
			p_ScoreTweens.ResetAll();
			p_ScoreTweens.EnableAllTweens();

			// The remaining session time is truncated to whole seconds; each second is worth 100
			// points. An endless run, easy or hard, has no time limit and so no time left to score.
			GameCore.LevelType lType	= SingletonMonoBehaviour<GameCore>.Instance._currentLevelType;
			p_TimeLeft			= (lType == GameCore.LevelType.INFINITE_EASY || lType == GameCore.LevelType.INFINITE_HARD) ? 0 : (int)SingletonMonoBehaviour<GameCore>.Instance.SessionTimeRemaining();

			p_ScoreGold.text 			= Constants.GOLD_SCORE.ToString();
			p_ScoreGoldHigh.text		= Constants.HANGGOLD_SCORE.ToString();
			p_ScoreRuby.text 			= Constants.RUBY_SCORE.ToString();
			p_ScoreDiamond.text			= Constants.DIAMOND_SCORE.ToString();
			p_ScoreFairyDiamond.text	= Constants.F_DIAMOND_SCORE.ToString();
			p_ScoreDistance.text		= Constants.SEGMENT_SCORE.ToString();
			p_ScoreTime.text			= Constants.TIME_BONUS.ToString();
				
			p_AmountGold.text			= ScoreObserver.CountGold.ToString();
			p_AmountGoldHigh.text		= ScoreObserver.CountHighGold.ToString();
			p_AmountRuby.text			= ScoreObserver.CountRuby.ToString();
			p_AmountDiamond.text		= ScoreObserver.CountDiamond.ToString();
			p_AmountFairyDiamond.text	= ScoreObserver.CountFairyDiamond.ToString();
			p_AmountDistance.text		= ScoreObserver.Distance.ToString();
			// The time row shows 0 for easy endless by this test, and for hard endless because
			// p_TimeLeft was already set to 0 above, so both endless modes display 0.
			p_AmountTime.text			= (SingletonMonoBehaviour<GameCore>.Instance._currentLevelType == GameCore.LevelType.INFINITE_EASY) ? "0" : p_TimeLeft.ToString();
				
			p_TotalGold.text			= (ScoreObserver.CountGold * Constants.GOLD_SCORE).ToString();
			p_TotalGoldHigh.text		= (ScoreObserver.CountHighGold * Constants.HANGGOLD_SCORE).ToString();
			p_TotalRuby.text 			= (ScoreObserver.CountRuby * Constants.RUBY_SCORE).ToString();
			p_TotalDiamond.text			= (ScoreObserver.CountDiamond * Constants.DIAMOND_SCORE).ToString();
			p_TotalFairyDiamond.text	= (ScoreObserver.CountFairyDiamond * Constants.F_DIAMOND_SCORE).ToString();
			p_TotalDistance.text		= (ScoreObserver.Distance * Constants.SEGMENT_SCORE).ToString();
			p_TotalTime.text			= (SingletonMonoBehaviour<GameCore>.Instance._currentLevelType == GameCore.LevelType.INFINITE_EASY) ? "0" : (p_TimeLeft * Constants.TIME_BONUS).ToString();
				
			// Sums the same products shown in the Total labels. Example: with GOLD_SCORE 10 and
			// SEGMENT_SCORE 5, 12 gold and 30 segments give 120 + 150 = 270 before any time bonus.
			int calcscore = 
				ScoreObserver.CountGold * Constants.GOLD_SCORE +
				ScoreObserver.CountHighGold * Constants.HANGGOLD_SCORE +
				ScoreObserver.CountRuby * Constants.RUBY_SCORE +
				ScoreObserver.CountDiamond * Constants.DIAMOND_SCORE +
				ScoreObserver.CountFairyDiamond * Constants.F_DIAMOND_SCORE +
				ScoreObserver.Distance * Constants.SEGMENT_SCORE;
				
			// The time bonus is added for every type except easy endless, matching PlayJingle case
			// 6, so after all seven jingles the animated total equals calcscore.
			if (SingletonMonoBehaviour<GameCore>.Instance._currentLevelType != GameCore.LevelType.INFINITE_EASY)
			{
				calcscore += p_TimeLeft * Constants.TIME_BONUS;
			}
			
			// The best-score banner appears only when the new total strictly beats lScoreBest; a
			// tie keeps it hidden.
			p_HighScore.gameObject.SetActive(calcscore > lScoreBest);
			
			SingletonMonoBehaviour<ObserverManager>.Instance.Notify(new GameEvent(GameEvent.GameAction.GetScore, Obstacle.ObstacleType.None, calcscore));
			// The banner text is the localised best-score string with every colon removed,
			// upper-cased.
			p_HighScore.text = SingletonMonoBehaviour<LocalisationManager>.Instance.GetLocalisation(LocalisationEnum.resultsScreenYourBestScore.ToString()).Replace(":", string.Empty).ToUpper();
		}
		
		/// <summary>
		/// For easy endless this pushes maze selection over this panel. For any other type it
		/// clears the panels and fades to black, then ends the death scene and the minigame before
		/// calling StartGame with no level type.
		/// </summary>
		public void PlayAgain()
		{
			if (SingletonMonoBehaviour<GameCore>.Instance._currentLevelType == GameCore.LevelType.INFINITE_EASY)
			{
				SingletonMonoBehaviour<MenuController>.Instance.PushPanel(p_SelectMaze);
			}
			else
			{
				SingletonMonoBehaviour<MenuController>.Instance.ClearPanels(false, 
	                   ()=>
	                    {
	                        SingletonMonoBehaviour<MenuController>.Instance.FadeOutBlack(
	                            new EventDelegate(
	                                ()=>	// go back to the menu after the fade
	                                {
										SingletonMonoBehaviour<DeathController>.Instance.EndDeathScene();
										SingletonMonoBehaviour<MinigameManager>.Instance.EndMinigame();
										
										SingletonMonoBehaviour<GameCore>.Instance.StartGame();
	                                }));
	                    });
			}
		}
		
		public void ExitGame()
		{
			SingletonMonoBehaviour<MenuController>.Instance.ClearPanels(false,
				()=>
				{		
					SingletonMonoBehaviour<MenuController>.Instance.FadeOutWhite(
						new EventDelegate(
							()=>	// go back to the menu after the fade
							{
								SingletonMonoBehaviour<GameCore>.Instance.BackToMenu();
								
								SingletonMonoBehaviour<MenuController>.Instance.ResetMenu();
							}));
				});
		}

		/// <summary>
		/// The back button behaves exactly like the exit button.
		/// </summary>
		public override void OnBackButton ()
		{
			ExitGame();
		}

		/// <summary>
		/// Each call adds the next category's product to the running total, updates p_score and
		/// plays a sound. Example: after the gold call (120) and the high gold call (0), the label
		/// reads 120. An eighth call hits default and logs an error, but still advances the index
		/// and plays the sound.
		/// </summary>
		public void PlayJingle()
		{
			switch (p_ItemIndex)
            {
				case 0:
					p_RunningTotal += ScoreObserver.CountGold * Constants.GOLD_SCORE;
					break;
				
				case 1:
					p_RunningTotal += ScoreObserver.CountHighGold * Constants.HANGGOLD_SCORE;
					break;
				
				case 2:
					p_RunningTotal += ScoreObserver.CountRuby * Constants.RUBY_SCORE;
					break;
				
				case 3:
					p_RunningTotal += ScoreObserver.CountDiamond * Constants.DIAMOND_SCORE;
					break;

				case 4:
					p_RunningTotal += ScoreObserver.CountFairyDiamond * Constants.F_DIAMOND_SCORE;
					break;
				
				case 5:
					p_RunningTotal += ScoreObserver.Distance * Constants.SEGMENT_SCORE;
					break;
				
				case 6:
					if (SingletonMonoBehaviour<GameCore>.Instance._currentLevelType != GameCore.LevelType.INFINITE_EASY)
					{
						p_RunningTotal += p_TimeLeft * Constants.TIME_BONUS;
					}
					break;
				
				default:
					Debug.LogError("[Results] Score items index out of range");
					break;
			}

			p_score.text = p_RunningTotal.ToString();
			p_ItemIndex ++;
			SingletonMonoBehaviour<AudioManager>.Instance.PlaySound("MenuSwitch");
		}

		/// <summary>
		/// Plays the sound only; whether the banner is visible was already decided in SetScore.
		/// </summary>
		public void PlayHighscore()
		{
			SingletonMonoBehaviour<AudioManager>.Instance.PlaySound("Highscore");
		}
	}
}

/// <summary>
/// Localisation keys; callers pass the member name to LocalisationManager.GetLocalisation.
/// </summary>
public enum LocalisationEnum
{
	/// <summary>
	/// The member name is the key, so renaming a member, even to correct a spelling such as
	/// Avarage, needs the localisation data renamed to match.
	/// </summary>
	Challenge_DayComplete, CompleteDailyForMaze, NoInternet, NoVideoAds, PurchaseRestored, RestorePurchaseNoConnection, WentWrong, dCouldNotConnectGoogle, mapCaption, resultsScreenYourBestScore,
	ShopDialogBuy1, ShopDialogBuy2, ShopDialogBuy3,
	challengeAvoidDynamite, challengeAvoidKroko, challengeAvoidRock, challengeAvoidSpider, challengeAvoidStalagmite, challengeAvoidWagon,
	challengeDescAvoid, challengeDescJump, challengeDescMaxJump, challengeDescNoJump, challengeDescPickup, challengeDescRunDistance,
	challengeDescItemDiamond, challengeDescItemGold, challengeDescItemGoldCeiling, challengeDescItemMegaGold,
	challengeJumpOverHole, challengeTimeToComplete,
	/// <summary>
	/// Each numbered name is its own key; adding challengeName21 needs a matching localisation
	/// entry.
	/// </summary>
	challengeName1, challengeName2, challengeName3, challengeName4, challengeName5, challengeName6, challengeName7, challengeName8, challengeName9, challengeName10, challengeName11, challengeName12, challengeName13, challengeName14, challengeName15, challengeName16, challengeName17, challengeName18, challengeName19, challengeName20,
	dChallengeBonusMaze, dChallengeDay, dChallengeDays, dChallengeHook, dChallengeHook2, dChallengeStreak, dChallengeTimeLeft, dChallengeTimeTillNext,
	dialogAcceptChallenge, dialogExitGame, dialogResetGame,
	dialogButtonCancel, dialogButtonNo, dialogButtonOk, dialogButtonYes,
	dialogBuyItemInsufficientCoins, dialogBuyItemUnavailable,
	dialogInAppBuy1, dialogInAppBuy2, dialogInAppBuy3,
	resultsScreenAboveAvarage1, resultsScreenAboveAvarage2, resultsScreenAboveAvarage3, resultsScreenAboveAvarage4, resultsScreenBelowAvarage1, resultsScreenBelowAvarage2, resultsScreenBelowAvarage3, resultsScreenBelowAvarage4, resultsScreenBestResult1, resultsScreenBestResult2, resultsScreenBestResult3, resultsScreenBestResult4, resultsScreenWorst1, resultsScreenWorst2, resultsScreenWorst3, resultsScreenWorst4
}

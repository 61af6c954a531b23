/*
 * Tutorial steps. TutorialTooltipWindow reads each step's text from the key "Tutorial_" plus its
 * number, so ClickBuyBrainTrainer (19) shows Tutorial_19, and renumbering a member changes its
 * text.
 */
using UnityEngine;

public enum GameTutorial
{
	/// <summary>
	/// The explicit values leave 4, 12, 16, 22, 27 and 34 without a member, and the highest value
	/// is 40.
	/// </summary>
	LearnToOpenBonusTrainer = 1,
	TapTheFragment,
	TrackYourProgress,
	ReadTheNews = 5,
	TapPlayButton,
	TapShop,
	TapSettings,
	AchievementsInThisSection,
	SeeLatestAchievements = 10,
	SwitchBetweenSections,
	SwipeLeftToSeeMoreGames = 13,
	SwipeLeftToReadTheFullDescription,
	ScoreDeterminesYourQuotients,
	TheLargerTheAmountOfCurrency = 17,
	CurrentBalanceHere,
	ClickBuyBrainTrainer,
	YourCharacterDepressed = 20,
	TreatingYourCharacter,
	GoToStatistics = 23,
	TapButtonToChangeSections,
	TapButtonToBuyNewImage,
	SwipeLeftToSeeMoreImage,
	YourNextTarget = 28,
	YouCanChangeCharacterTypeHere,
	ClickToReplenishYourBalance,
	TapButtonToShare,
	YouCanChangeGoldCoins = 32,
	ChangeTheTypeOfCurrency,
	AchievementBiggerReward = 35,
	DescriptionHere,
	WhenYouAchieveLevel,
	UnlockTheNextLevelAchievement,
	GameAvailableHasLightFrame = 39,
	TapToChooseBrainTrainer,
}

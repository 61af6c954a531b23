/*
 * Puzzle goals numbered 1 to 16. PuzzleBonusWindow builds each icon's sprite name from the number,
 * so FindBirds (8) uses "Puzzle_8", and renumbering a member changes its icon.
 */
using UnityEngine;

public enum GamePuzzle
{
	MessedArrows = 1,
	SorterWithoutTris,
	ChangeTheImage,
	PuzzlePartHere,
	OpenTrainers,
	PicsWithoutError,
	PlayInTournament,
	FindBirds,
	WorthMoreThan300,
	HiddenInButton,
	RateTheGame,
	Share,
	UnlockWholeCategory,
	Marathon,
	DoDailyTraining,
	Persistence,
}

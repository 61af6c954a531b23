/*
 * How a game session is played, with explicit values 0 to 3. PurchaseGameWindow passes it to
 * GameScreen.StartGame along with the game name.
 */
using UnityEngine;

public enum GameType
{
	Training = 0,
	Tournament = 1,
	Tutorial = 2,
	Practice = 3,
}

/*
 * The two currencies a cost or reward uses. PurchaseGameWindow and PuzzleBonusWindow choose
 * labels, icons and shop pages by it.
 */
using UnityEngine;

public enum Currency
{
	Daliton,
	Gold
}

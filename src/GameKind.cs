/*
 * The three skill kinds, numbered 0 to 2, each one less than the same-named GameAchievement value.
 */
using System;
using UnityEngine;

public enum GameKind
{
	Memory,
	Attention,
	Thinking
}

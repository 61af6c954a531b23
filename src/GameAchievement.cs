/*
 * Achievement categories numbered 1 to 5. The first three share names with GameKind, which numbers
 * them from 0, so a direct cast between the two is off by one.
 */
using System;
using UnityEngine;

public enum GameAchievement
{
	Memory = 1,
	Attention = 2,
	Thinking = 3,
	PQ = 4,
	Training = 5
}

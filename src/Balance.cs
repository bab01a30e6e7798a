/*
 * Picks the level for each round. Init builds a shuffled list of level indexes for each of the
 * four tiers. GetLevelObjectByRound maps the round to a tier, advances that tier's own cursor and
 * returns the level at that shuffled position. Init must run before any lookup, because
 * levelsSequence is null until then.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Balance
{
	private static List<List<int>> levelsSequence;

	/// <summary>
	/// One cursor per tier into levelsSequence. Each cursor starts at 0 and is advanced before it
	/// is read, so a tier's first pick uses shuffled position 1 and wraps to 0 after the last.
	/// </summary>
	private static int[] levelIterators = new int[4];

	public static void Init()
	{
		levelsSequence = new List<List<int>>();
		for (int i = 0; i < 4; i++)
		{
			List<int> sequence = new List<int>();
			int levelCount = Levels.GetInstance().GetLevelsByTier(i).Length;
			for (int j = 0; j < levelCount; j++)
			{
				sequence.Add(j);
			}
			sequence.Shuffle();
			levelsSequence.Add(sequence);
		}
		if (Constants.DEBUG_MODE)
		{
			CheckDuplicates();
		}
	}

	private static void CheckDuplicates()
	{
		for (int i = 0; i < 4; i++)
		{
			int levelCount = Levels.GetInstance().GetLevelsByTier(i).Length;
			for (int j = 0; j < levelCount; j++)
			{
				Level level = Levels.GetInstance().GetLevelsByTier(i)[j];
				for (int k = j + 1; k < levelCount; k++)
				{
					if (Levels.GetInstance().GetLevelsByTier(i)[k] == level)
					{
						Debug.LogWarning("Duplicated levels. [" + i + "-" + j + "] and [" + i + "-" + k + "]");
					}
				}
			}
		}
	}

	/// <summary>
	/// Round 0 or below gives tier 0, rounds 1–3 give tier 1 and rounds 4–7 give tier 2. From round
	/// 8 on, each call picks tier 2 or tier 3 at random with even odds, so round 10 may give
	/// either.
	/// </summary>
	private static int CalcTierByRound(int round)
	{
		int tier = 3;
		if (round < 1)
		{
			tier = 0;
		}
		else if (round < 4)
		{
			tier = 1;
		}
		else if (round < 8)
		{
			tier = 2;
		}
		else if (UnityEngine.Random.value < 0.5f)
		{
			tier = 3;
		}
		else
		{
			tier = 2;
		}
		if (tier < 0)
		{
			tier = 0;
		}
		if (tier > 3)
		{
			tier = 3;
		}
		return tier;
	}

	public static Level GetLevelObjectByRound(int round)
	{
		int tier = CalcTierByRound(round);
		Level[] levelsByTier = Levels.GetInstance().GetLevelsByTier(tier);
		levelIterators[tier] = (levelIterators[tier] + 1) % levelsByTier.Length;
		int index = levelsSequence[tier][levelIterators[tier]];
		return levelsByTier[index];
	}
}

using System;
using System.Collections.Generic;
using UnityEngine;

public static class Balance
{
	private static List<List<int>> levelsSequence;

	private static int[] levelIterators = new int[4];

	public static void Init()
	{
		levelsSequence = new List<List<int>>();
		for (int i = 0; i < 4; i++)
		{
			List<int> list = new List<int>();
			int num = Levels.GetInstance().GetLevelsByTier(i).Length;
			for (int j = 0; j < num; j++)
			{
				list.Add(j);
			}
			IListExtensions.Shuffle(list);
			levelsSequence.Add(list);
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
			int num = Levels.GetInstance().GetLevelsByTier(i).Length;
			for (int j = 0; j < num; j++)
			{
				Level level = Levels.GetInstance().GetLevelsByTier(i)[j];
				for (int k = j + 1; k < num; k++)
				{
					if (Levels.GetInstance().GetLevelsByTier(i)[k] == level)
					{
						Debug.LogWarning("Duplicated levels. [" + i + "-" + j + "] and [" + i + "-" + k + "]");
					}
				}
			}
		}
	}

	private static int CalcTierByRound(int round)
	{
		int num = 3;
		if (round < 1)
		{
			num = 0;
		}
		else if (round < 4)
		{
			num = 1;
		}
		else if (round < 8)
		{
			num = 2;
		}
		else if (UnityEngine.Random.value < 0.5f)
		{
			num = 3;
		}
		else
		{
			num = 2;
		}
		if (num < 0)
		{
			num = 0;
		}
		if (num > 3)
		{
			num = 3;
		}
		return num;
	}

	public static Level GetLevelObjectByRound(int round)
	{
		int num = CalcTierByRound(round);
		Level[] levelsByTier = Levels.GetInstance().GetLevelsByTier(num);
		levelIterators[num] = (levelIterators[num] + 1) % levelsByTier.Length;
		int index = levelsSequence[num][levelIterators[num]];
		return levelsByTier[index];
	}
}

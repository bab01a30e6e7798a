/*
 * Scene singleton that groups its level arrays into tiers 0 (super_easy) to 3 (hard) in Start;
 * GetInstance returns null until Start has run.
 */
using UnityEngine;

public class Levels : MonoBehaviour
{
	Level[][] tiers;
	private void Start()
	{
		g_instance = this;
		tiers = new Level[][] { super_easy, easy, medium, hard };
	}

	private static Levels g_instance;
	public Level[] super_easy;
	public Level[] easy;
	public Level[] medium;
	public Level[] hard;

	public Level testLevel;
	public Level tutorialLevel;
	public Level emptyLevel;
	public Level firstLevel;
	public Level giftLevel;

	public static Levels GetInstance()
	{
		return g_instance;
	}

	/// <summary>
	/// A tier outside 0–3 throws, and the returned array is the one set on this component, not a
	/// copy.
	/// </summary>
	public Level[] GetLevelsByTier (int tier) {
		return tiers[tier];
	}
}

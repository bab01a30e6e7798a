/*
 * Checks a first start and the visit record kept across restarts. Each new GameRun on the same
 * save folder reloads what the last one wrote. The Visits helper reaches the list of visit dates
 * by reflection, so the test can rewrite that history, save it and restart. A streak of calendar
 * days then completes one hat challenge.
 */
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using Xunit;

public class StartTests
{
	[Fact]
	public void StartShowsMenuOverFirstLevelAndKeepsTheVisit ()
	{
		var game = new GameRun ();
		Assert.Equal (new[] { "playstate", "mainmenustate" }, game.Screens ());
		Assert.True (game.Shows ("TAP TO START"));
		Assert.Single (UnityEngine.Object.FindObjectsOfType<HangmanController> ());
		GameData.GetInstance ().SetSound (false);

		new GameRun (game.SaveFolder);
		Assert.False (GameData.GetInstance ().IsSoundOn ());
		// The first run and the reload each record one visit.
		Assert.Equal (2, Visits ().Count);

		// Late in the evening two days ago, early yesterday morning and today are three days in a row.
		Visits ().Clear ();
		Visits ().Add (DateTime.Today.AddDays (-2).AddHours (22));
		Visits ().Add (DateTime.Today.AddDays (-1).AddHours (7));
		// Save writes the edited list to disk before the restart reads it.
		GameData.GetInstance ().Save ();
		new GameRun (game.SaveFolder);
		// A visit late in the evening two days ago and one early yesterday count as separate days.
		// With today that makes three in a row, which completes challenge 8.
		Assert.True (HatChallenges.GetInstance ().all [8].IsCompleted ());
	}

	static IList Visits ()
	{
		// The visit list lives inside a private data object, so both steps use reflection.
		var data = typeof(GameData).GetField ("data", BindingFlags.Instance | BindingFlags.NonPublic).GetValue (GameData.GetInstance ());
		return (IList)data.GetType ().GetField ("visitDates").GetValue (data);
	}
}

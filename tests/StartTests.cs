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
		Assert.Equal (2, Visits ());
	}

	static int Visits ()
	{
		var data = typeof(GameData).GetField ("data", BindingFlags.Instance | BindingFlags.NonPublic).GetValue (GameData.GetInstance ());
		return ((IList)data.GetType ().GetField ("visitDates").GetValue (data)).Count;
	}
}
